/*
 * Tells whether the new icon tutorial should show and records that it was shown.
 */
namespace BB.Features.Experience
{
    public interface IExperienceTutorialService
    {
        bool ShouldShowNewIconTutorial { get; }
        void ProcessNewIconTutorialShown();
    }
}

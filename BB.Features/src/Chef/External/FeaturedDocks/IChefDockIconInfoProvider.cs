/*
 * Holds a settable flag for whether mission progression should be shown.
 */
namespace BB.Features.Chef.External.FeaturedDocks
{
    public interface IChefDockIconInfoProvider
    {
        bool ShouldShowMissionProgression { get; set; }
    }
}

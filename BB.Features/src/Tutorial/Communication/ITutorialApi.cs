/*
 * Asynchronous tutorial calls: one completes the tutorial at a given step, the other skips it
 * outright.
 */
using BB.Features.Tutorial.Steps;
using System.Threading.Tasks;

namespace BB.Features.Tutorial.Communication
{
    public interface ITutorialApi
    {
        #region Public Methods

        Task CompleteTutorialAsync(TutorialStepId stepId);

        Task SkipTutorialAsync();

        #endregion
    }
}

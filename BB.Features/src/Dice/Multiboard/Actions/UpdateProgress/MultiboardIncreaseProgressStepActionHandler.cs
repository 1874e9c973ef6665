/*
 * Handles a progress-increase step. It notes whether the incoming progress belongs to a different
 * mission than the context holds, stores the new progress in the shared context, and starts the
 * progress bar animation. It returns a completed task without waiting for the animation, so the
 * next step can run while the bar is still moving.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.GetData.Multiboard;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Multiboard.Data;
using BB.Features.Dice.Multiboard.Views;
using Core.Utils;

namespace BB.Features.Dice.Multiboard.Actions.UpdateProgress
{
    internal class MultiboardIncreaseProgressStepActionHandler : IMultiboardIncreaseProgressStepActionHandler
    {
        private readonly IMultiboardMinigameContext _context;
        private readonly IMultiboardUpdateProgressAnimator _updateProgressAnimator;

        public MultiboardIncreaseProgressStepActionHandler(
            IMultiboardMinigameContext context,
            IMultiboardUpdateProgressAnimator updateProgressAnimator)
        {
            _context = context;
            _updateProgressAnimator = updateProgressAnimator;
        }

        public Task HandleAsync(IncreaseProgressStepActionModel<MultiboardProgressModel> actionModel,
            IMultiboardMinigameView minigameView, ControllerBase controller, IViewContext viewContext,
            CancellationToken token)
        {
            // Compared before SetProgress, so the check is against the mission index held before
            // this step. For example, if the context is on mission 1 and the progress says 1, the
            // flag is false and the bar animates to the context's current value.
            var isMissionChanged = actionModel.Progress.CurrentMissionIndex != _context.CurrentMissionIndex;
            
            // The context is updated before the animation starts, because the animator reads the
            // new bar value from the context.
            _context.SetProgress(actionModel.Progress);
            
            // The animation task is passed to AvoidUnobserved instead of being returned, so this
            // step does not wait for it.
            _updateProgressAnimator.AnimateAsync(actionModel.Progress, isMissionChanged, minigameView, token).AvoidUnobserved();
            return Task.CompletedTask;
        }
    }
}

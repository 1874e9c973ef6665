/*
 * Animates the dashboard progress bar to a target value while a blink action plays alongside it.
 * When the mission changed, the target is one end of the bar, chosen by the progress bar's update
 * type. Otherwise the target is the current value stored in the shared context. Both branches use
 * the move duration from the UI config and run on the view's frame pulse under the given token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Communication.Models.GetData.Multiboard;
using BB.Features.Dice.Multiboard.Data;
using BB.Features.Dice.Multiboard.Views;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Features.Dice.Multiboard.Actions.UpdateProgress
{
    internal class MultiboardUpdateProgressAnimator : IMultiboardUpdateProgressAnimator
    {
        private readonly IMultiboardMinigameContext _context;

        public MultiboardUpdateProgressAnimator(IMultiboardMinigameContext context)
        {
            _context = context;
        }

        public Task AnimateAsync(MultiboardProgressModel progressModel, bool isMissionChanged,
            IMultiboardMinigameView minigameView, CancellationToken token)
        {
            // Explicit cast, so a UI config that is not a MultiboardUiConfig throws
            // InvalidCastException before any animation is built.
            var durationInMilliseconds = ((MultiboardUiConfig) _context.UiConfig).UpdateProgressDurationMs;

            AbstractIntervalAction intervalAction;

            if (isMissionChanged)
            {
                // An update type equal to 0 fills the bar toward ProgressBarMinValue, and any
                // other value fills it toward ProgressBarMaxValue. For example, with type 1 the
                // bar runs to its maximum.
                var completeProgress = (int)_context.ProgressBar.UpdateProgressType == 0
                    ? minigameView.Dashboard.ProgressBarMinValue
                    : minigameView.Dashboard.ProgressBarMaxValue;

                intervalAction = new ParallelInterval(
                    minigameView.Dashboard.GetChangeProgressAction(completeProgress, durationInMilliseconds),
                    minigameView.Dashboard.GetChangeProgressBlinkAction());
            }
            else
            {
                // Reads Current from the context. The callers set this value with SetProgress
                // before they call the animator, so the bar moves to the value just received.
                intervalAction = new ParallelInterval(
                    minigameView.Dashboard.GetChangeProgressAction(_context.ProgressBar.Current,
                        durationInMilliseconds),
                    minigameView.Dashboard.GetChangeProgressBlinkAction());
            }

            // The returned task follows the interval action. The step handlers do not await it.
            return ActionUtils.StartActionAsync(
                intervalAction,
                minigameView.FramePulse,
                token);
        }
    }
}

/*
 * On a missedDaubsHidden event, takes the next delayed tip from the round's tips. When that tip is
 * a pause-requesting tip, it pauses the balls and shows it. Any event with this name is reported
 * as handled, even when no tip is shown.
 */
namespace BB.Features.FtueRound.EventHandlers
{
    using System.Runtime.CompilerServices;
    using BB.Features.FtueRound.Infrastructure;
    using BB.Features.FtueRound.Models;
    using BB.Features.FtueRound.Views;

    internal class FtueMissedDaubsHiddenHandler : IFtueRoundEventHandler, IFtueTutorialEventHandler<IFtueRoundView>
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueMissedDaubsHiddenHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;
            if (e.Name != "missedDaubsHidden")
            {
                return (result != FtueTutorialEventHandlerResult.Unhandled);
            }

            FtueTips tips = _infoProvider.RoundModel.Tips;
            // Tips may be null. A dequeued tip of any other type is not shown.
            if (tips is { } && tips.TryDequeueDelayedTip(out FtueTipBase tip) &&
                tip is FtueRequestingPauseTip pauseTip)
            {
                view.PauseBalls();
                view.ShowTip(pauseTip);
            }

            // Handled is set outside the if, so a missing or non-pause tip still counts as
            // handled.
            result = FtueTutorialEventHandlerResult.Handled;

            return (result != FtueTutorialEventHandlerResult.Unhandled);
        }
    }
}

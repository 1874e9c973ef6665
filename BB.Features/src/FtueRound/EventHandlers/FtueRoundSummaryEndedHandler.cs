/*
 * Handles the FTUE round summary's "roundSummaryEnded" event by claiming six reward events at once
 * through the injected rewards manager. It then reports the event as handled, marks the controller
 * complete and lets handling continue. Any other event name leaves the result unhandled.
 */
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;

namespace BB.Features.FtueRound.EventHandlers
{
    /// <summary>
    /// Claims all tutorial-related rewards when the summary ends.
    /// </summary>
    internal class FtueRoundSummaryEndedHandler : IFtueRoundSummaryEventHandler
    {
        private readonly IRewardsManager _rewardsManager;

        public FtueRoundSummaryEndedHandler(IRewardsManager rewardsManager)
        {
            _rewardsManager = rewardsManager;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundSummaryView view, out FtueTutorialEventHandlerResult result)
        {
            // Start as Unhandled so that every event name other than the one checked below leaves
            // the output unchanged.
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name == "roundSummaryEnded")
            {
                // The view argument is not used; only the event name decides whether these rewards
                // are claimed.
                _rewardsManager.ClaimAll(new[] { RewardEvent.FtueTutorialCompletionGift, RewardEvent.FtueTutorial,
                    RewardEvent.Turnin, RewardEvent.Chest, RewardEvent.Round, RewardEvent.Achievement });
                // ContinueHandling lets later handlers still see "roundSummaryEnded" after the
                // controller is marked complete.
                result = FtueTutorialEventHandlerResult.Handled | FtueTutorialEventHandlerResult.CompleteController | FtueTutorialEventHandlerResult.ContinueHandling;
            }

            // The return value follows whether the result was changed from Unhandled, which
            // happens only in the matched branch.
            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}

/*
 * Supplies the level-progress entry of the round summary for every context. It passes the user's
 * level and XP from the summary view info to the level progress component factory.
 */
using BB.Bingo.Room.Round.Common;
using BB.Features.RoundResults;
using BB.Features.RoundResults.View.Components;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Components
{
    internal class UserProgressRoundSummaryViewComponentFactory : IRoundSummaryViewComponentFactory
    {
        private readonly ILevelProgressComponentFactory _levelProgressFactory;

        public UserProgressRoundSummaryViewComponentFactory(ILevelProgressComponentFactory levelProgressFactory)
        {
            _levelProgressFactory = levelProgressFactory;
        }

        public bool IsAvailable(RoundSummaryContext context)
        {
            // There is no condition here, so every round summary gets the level entry.
            return true;
        }

        public IRoundResultViewComponent Create(IRoundSummaryView view, RoundSummaryContext context)
        {
            var summaryViewInfo = context.SummaryViewInfo;
            var userLevel = summaryViewInfo.UserLevel;
            var userXp = summaryViewInfo.UserXp;
            return _levelProgressFactory.Create(userLevel, userXp);
        }
    }
}

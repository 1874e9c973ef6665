/*
 * Supplies the power-ups entry of the round summary for every context. It shows a single total:
 * the sum of all values in the user's power-up map, formatted with ToCommaSeparatedString.
 */
using System.Linq;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Features.RoundResults.View.Components;
using BB.MonosyneExt;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Components
{
    internal class PowerUpsRoundSummaryViewComponentFactory : IRoundSummaryViewComponentFactory
    {
        private readonly IUiFactory _uiFactory;

        public PowerUpsRoundSummaryViewComponentFactory(IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
        }

        public bool IsAvailable(RoundSummaryContext context)
        {
            return true;
        }

        public IRoundResultViewComponent Create(IRoundSummaryView view, RoundSummaryContext context)
        {
            var viewComponent = _uiFactory.Create<IPowerUpRoundResultViewComponent>();
            var userPowerUps = context.SummaryViewInfo.UserPowerUps;
            // For example, counts of 3, 2 and 5 give 10, and an empty map sums to 0.
            viewComponent.RewardTextNode.SetText(userPowerUps.Values.Sum().ToCommaSeparatedString());
            return viewComponent;
        }
    }
}

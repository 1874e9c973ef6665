/*
 * Supplies the coins entry of the round summary. It is offered for every context and shows the
 * user's coin total from the summary view info as plain ToString text.
 */
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Features.RoundResults.View.Components;
using BB.MonosyneExt;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Components
{
    internal class CoinsRoundSummaryViewComponentFactory : IRoundSummaryViewComponentFactory
    {
        private readonly IUiFactory _uiFactory;

        public CoinsRoundSummaryViewComponentFactory(IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
        }

        /// <summary>
        /// There is no condition here, so the coins entry appears in every round summary.
        /// </summary>
        public bool IsAvailable(RoundSummaryContext context)
        {
            return true;
        }

        public IRoundResultViewComponent Create(IRoundSummaryView view, RoundSummaryContext context)
        {
            var viewComponent = _uiFactory.Create<ICoinsRoundResultViewComponent>();
            viewComponent.RewardTextNode.SetText(context.SummaryViewInfo.UserCoins.ToString());
            return viewComponent;
        }
    }
}

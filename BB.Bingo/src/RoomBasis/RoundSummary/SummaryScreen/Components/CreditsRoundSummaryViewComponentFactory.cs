/*
 * Supplies the credits entry of the round summary. It is offered for every context and shows the
 * user's credit total from the summary view info as plain ToString text.
 */
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Features.RoundResults.View.Components;
using BB.MonosyneExt;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Components
{
    internal class CreditsRoundSummaryViewComponentFactory : IRoundSummaryViewComponentFactory
    {
        private readonly IUiFactory _uiFactory;

        public CreditsRoundSummaryViewComponentFactory(IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
        }

        public bool IsAvailable(RoundSummaryContext context)
        {
            // There is no condition here, so the credits entry appears in every round summary.
            return true;
        }

        public IRoundResultViewComponent Create(IRoundSummaryView view, RoundSummaryContext context)
        {
            var viewComponent = _uiFactory.Create<ICreditsRoundResultViewComponent>();
            viewComponent.RewardTextNode.SetText(context.SummaryViewInfo.UserCredits.ToString());
            return viewComponent;
        }
    }
}

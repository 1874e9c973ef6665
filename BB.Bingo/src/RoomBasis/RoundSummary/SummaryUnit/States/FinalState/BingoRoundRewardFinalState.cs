/*
 * Final round-summary state for a reach-level reward of type BingoRound, picked by
 * FinalStateFactory. It sets up the prize popup with the bingo-round icon and text, places it over
 * the summary view's points component and passes the summary progress. The free-round note is
 * shown when the featured-system config keeps the selected mode. The popup runs in a child view
 * context under the state's cancellation token, and both popup and context are disposed once
 * ShowPopupAsync completes or throws.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.FinalState.Prize;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using Monosyne.Events;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.FinalState
{
    internal class BingoRoundRewardFinalState : FinalStateBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;
        private readonly IShowPopupCommand _showPopupCommand;

        public BingoRoundRewardFinalState(IShowPopupCommand showPopupCommand, IUiFactory uiFactory, IFeaturedSystemGameConfigs featuredSystemGameConfigs)
        {
            this._uiFactory = uiFactory;
            this._featuredSystemGameConfigs = featuredSystemGameConfigs;
            this._showPopupCommand = showPopupCommand;
        }
        
        protected override async Task ShowPrizePopUpAsync()
        {
            using (IViewContext viewContext = Controller.ViewContext.CreateChild())
            {
                IShowingBehavior showingBehavior = CreatePrizePopUpShowingBehavior();
                // The note is shown only when KeepSelectedMode returns true.
                bool showFreeRoundNote = _featuredSystemGameConfigs.FreeRoundModeSwitcherConfig.KeepSelectedMode();
                using (IPrizePopUp popUp = _uiFactory.Create<IPrizePopUp>(true)
                                   .WithBingoRoundReward()
                                   .ForRoundSummaryView(View)
                                   .WithSummaryProgress(RoundSummaryContext.CityProgressInfo.SummaryProgress)
                                   .WithFreeRoundNote(showFreeRoundNote))
                {
                    await _showPopupCommand.ShowPopupAsync<PrizePopUpResult>(popUp, viewContext, CancellationToken, showingBehavior);
                }
            }
        }
    }
}

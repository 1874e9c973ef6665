/*
 * Final round-summary state for a reach-level reward of type Points. It shows the prize popup with
 * the credits icon and text and the reward amount, and never shows the free-round note. The popup
 * gets the summary view position and the progress, runs in a child view context under the state's
 * cancellation token, and is disposed together with that context when showing ends.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.FinalState.Prize;
using BB.Commands;
using BB.Controllers;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using Monosyne.Events;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.FinalState
{
    internal class CreditsRewardFinalState : FinalStateBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IShowPopupCommand _showPopupCommand;

        public CreditsRewardFinalState(IShowPopupCommand showPopupCommand, IUiFactory uiFactory)
        {
            this._uiFactory = uiFactory;
            this._showPopupCommand = showPopupCommand;
        }
        
        protected override async Task ShowPrizePopUpAsync()
        {
            var rewardModel = RoundSummaryContext.ReachLevelInfo.Reward;
            using (IViewContext viewContext = Controller.ViewContext.CreateChild())
            {
                IShowingBehavior showingBehavior = CreatePrizePopUpShowingBehavior();
                using (IPrizePopUp popup = _uiFactory.Create<IPrizePopUp>(true)
                                   .WithCreditsReward($"{rewardModel.Amount}")
                                   .ForRoundSummaryView(View)
                                   .WithSummaryProgress(RoundSummaryContext.CityProgressInfo.SummaryProgress)
                                   .WithFreeRoundNote(false))
                {
                    await _showPopupCommand.ShowPopupAsync<PrizePopUpResult>(popup, viewContext, CancellationToken, showingBehavior);                    
                }
            }
        }
    }
}

/*
 * Runs the round summary step that shows the won cards and animates their rewards. On entry it
 * loads its view through the base class and shows as many cards as the round had. It then hands
 * the rewards and the double XP flag to the cards animator and exits. Cancellation after any
 * awaited step ends the state at once. On exit the cards are hidden only when the token was not
 * cancelled.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.Bingo90.Common;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomBasis.Bingo90.RoundSummary.CardsState
{
    internal class Bingo90CardsState : RoundSummaryState<IBingo90CardsStateView>
    {
        private readonly Parameters _parameters;
        private readonly IBingoCardsAnimator _bingoCardsAnimator;

        private readonly IBingo90ViewsFactory _viewsFactory;

        public Bingo90CardsState(
            Parameters parameters,
            IBingoCardsAnimator bingoCardsAnimator,
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IBingo90ViewsFactory viewsFactory) : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _bingoCardsAnimator = bingoCardsAnimator;
            _viewsFactory = viewsFactory;
        }
        
        /// <summary>
        /// Position of this state among summary states; the places state uses 45.
        /// </summary>
        public override int Order => 42;

        protected override Task<Core.OperationResult<IBingo90CardsStateView>> LoadWinStateViewAsync()
        {
            return _viewsFactory.CreateSummaryCardsStateViewAsync(CancellationToken);
        }
        
        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }
            
            // The card count picks the scene state, so the view needs a state for each count a
            // round can have.
            await StateView.ShowCardsAsync(_parameters.CardAmount);
            
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            // The rewards and the double XP flag come from the parameters, which
            // Bingo90CardsStateFactory fills from the round context.
            await _bingoCardsAnimator.ShowBingoCardsRewardsAsync(
                View,
                RoundSummaryContext,
                FramePulse,
                _parameters.Rewards,
                _parameters.DoubleXp,
                CancellationToken);

            DoExit();
        }

        protected override async Task OnExitingAsync()
        {
            // A cancelled state skips the hide animation and goes straight to the base exit.
            if (!CancellationToken.IsCancellationRequested)
            {
                await StateView.HideCardsAsync(_parameters.CardAmount);
            }

            await base.OnExitingAsync();
        }

        /// <summary>
        /// Holds the round's card count and double XP flag, and passes the card rewards to the base
        /// parameters.
        /// </summary>
        public class Parameters : RoundSummaryStateParameters
        {
            public readonly int CardAmount;
            public readonly bool DoubleXp;

            public Parameters(
                IReadOnlyCollection<RewardModel> rewards,
                int cardAmount,
                bool doubleXp) : base(rewards)
            {
                CardAmount = cardAmount;
                DoubleXp = doubleXp;
            }
        }
    }
}

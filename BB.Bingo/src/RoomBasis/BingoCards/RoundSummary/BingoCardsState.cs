/*
 * Round summary state that shows the bingo card rewards. Entering plays the show animation for the
 * round's card count, then the rewards animation, and then exits by itself; exiting plays the
 * matching hide animation unless cancelled. The animation state and the rewards come from the
 * Parameters built for the round.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace BB.Bingo.RoomBasis.BingoCards.RoundSummary
{
    [UsedImplicitly]
    internal sealed class BingoCardsState:
        RoundSummaryState<IBingoCardsStateView>
    {
        private readonly Parameters _parameters;
        [NotNull] private readonly IBingoCardsAnimator _bingoCardsAnimator;

        public BingoCardsState(
            Parameters parameters,
            [NotNull] IBingoCardsAnimator bingoCardsAnimator,
            [NotNull] IUiFactory uiFactory,
            [ItemNotNull, NotNull] IRoundSummaryCollectItemsHandler[] itemsHandlers)
            :base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _bingoCardsAnimator = bingoCardsAnimator;
        }

        public override int Order { get; } = 42;

        protected override async Task OnEnteringAsync()
        {
            // Cancellation is checked after the base entry and after the show animation, exiting
            // at once in either case. The rewards animation takes the token itself, and DoExit
            // follows it whether or not it was cancelled.
            await base.OnEnteringAsync();

            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            await StateView.ShowCardsAsync(_parameters.CardAmount);
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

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
            // The hide animation is skipped once cancelled, while the base exit always runs last.
            if (!CancellationToken.IsCancellationRequested)
            {
                await StateView.HideCardsAsync(_parameters.CardAmount);
            }

            await base.OnExitingAsync();
        }

        public class Parameters:
            RoundSummaryStateParameters
        {
            /// <summary>
            /// Picks the view's animation state by count; for example, 2 selects 2_card_show and
            /// 2_card_hide. DoubleXp is passed on to the rewards animation.
            /// </summary>
            public readonly int CardAmount;
            public readonly bool DoubleXp;

            public Parameters([ItemNotNull, NotNull] IReadOnlyCollection<BB.Features.Models.Rewards.RewardModel> rewards, int cardAmount, bool doubleXp)
                :base(rewards)
            {
                CardAmount = cardAmount;
                DoubleXp = doubleXp;
            }
        }
    }
}

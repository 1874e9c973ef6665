/*
 * Round summary state view for cards that also acts as a fly reward points container; showing and
 * hiding are async and take the number of cards.
 */
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.BingoCards.RoundSummary;

internal interface IBingoCardsStateView : IRoundSummaryStateView, IFlyRewardPointsContainer {
    Task ShowCardsAsync(int cardsCount);
    Task HideCardsAsync(int cardsCount);
}

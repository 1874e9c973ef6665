/*
 * Round summary state view and fly reward points container that shows and hides a number of cards,
 * each step awaitable.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;

namespace BB.Bingo.RoomBasis.Bingo90.RoundSummary.CardsState
{
    internal interface IBingo90CardsStateView : IRoundSummaryStateView, IFlyRewardPointsContainer
    {
        Task ShowCardsAsync(int cardsCount);
        Task HideCardsAsync(int cardsCount);
    }
}

/*
 * Round-summary state view for won items. It shows a list of fly-reward views and text for the
 * item count, and hides the items by count, all through awaitable calls. It also exposes a default
 * item size and fly reward points.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using Monosyne;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.ItemsWonsState
{
    internal interface IItemsWonStateView : IRoundSummaryStateViewWithShare, IRoundSummaryStateView, IFlyRewardPointsContainer
    {
        Size WonItemDefaultSize { get; }
        Task ShowItemsWonAsync(List<ICollectionFlyRewardView> items);
        Task ShowItemsWonTextAsync(int itemsCount);
        Task HideItemsWonAsync(int itemsCount);
    }
}

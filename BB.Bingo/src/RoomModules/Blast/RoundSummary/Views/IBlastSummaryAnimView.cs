/*
 * Blast round summary view. Init sets total items, progress, item models and current balance, and
 * ShowAsync takes an item count. Item views are attached or cleared as arrays. It hands out
 * Monosyne actions for raising the progress value and for indicating the balance of collected
 * items. The increase action can be animated and given an optional start value.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Blast.Common.Models;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Blast.RoundSummary.Views
{
    interface IBlastSummaryAnimView : IRoundSummaryPartialView
    {
        int ProgressMaxValue { get; }
        AbstractTextRendererNode BalanceTextNode { get; }
        AbstractAction GetIncreaseAction(int value, int increasingTime, bool withAnimation, int? startValue = null);
        AbstractAction GetIndicateBalanceAction(int collectedItems);
        void Init(int totalItems, int progress, BlastItemsModel[] items, int currentBalance);
        Task ShowAsync(int itemCount);

        void SetItemViews(IBlastSummaryItemView[] itemView);
        void ClearItemViews(IBlastSummaryItemView[] itemView);
    }
}

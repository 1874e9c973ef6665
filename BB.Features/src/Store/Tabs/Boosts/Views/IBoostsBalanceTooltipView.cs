/*
 * Tooltip for a boost on the balance tile, filled from a StoreBoostModel with an icon flag and
 * item rows, exposing a ShowingTask that callers can await.
 */
using BB.Assets;
using BB.Features.Store.Tabs.Boosts.Models;
using BB.UI.Controls;
using System.Threading.Tasks;

namespace BB.Features.Store.Tabs.Boosts.Views
{
    internal interface IBoostsBalanceTooltipView : ITooltip, IContentView
    {
        Task ShowingTask { get; }
        void SetTooltipData(StoreBoostModel storeBoostModel, bool withIcon);
        void SetTooltipItemsViews(params IBoostsBalanceTooltipItemView[] items);
    }
}

/*
 * An animation view yielding Unit and implementing ICancallable; ShowCollectionItemsAsync takes
 * the rewards and a long total win.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Models.Rewards;
using Monosyne;

namespace BB.Features.Inventory.Popups.Collections.Views
{
    public interface IBlitzyTreasureConvertDuplicatesAnimation : IContentViewWithResult<Unit>, ICancallable
    {
        Task ShowCollectionItemsAsync(RewardModel[] rewards, long totalWin);
    }
}

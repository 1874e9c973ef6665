/*
 * Tracks picks over a set of items. It raises an async event per picked item and one with the
 * final PicksResult, reports picked and unpicked items, and can wait for picks, disable items or
 * reset.
 */
using Facebook.Common;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;

namespace BB.Bingo.Common.Managers.Picks.MultiPick
{
    public interface IMultiItemsPickManager
    {
        AsyncEvent<ItemSelection> PickedAsync { get; }
        AsyncEvent<PicksResult> Finished { get; }

        int UnpickedAmount { get; }

        IReadOnlyCollection<ItemSelection> GetUnpickedItems();

        IReadOnlyCollection<ItemSelection> GetPickedItems();

        Task WaitPicksAsync(CancellationToken token);

        void DisableItems();

        void Reset();
    }
}

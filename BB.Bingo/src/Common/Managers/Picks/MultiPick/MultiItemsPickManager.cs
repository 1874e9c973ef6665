/*
 * Collects a fixed number of picks from a set of clickable items. Each click disables its button,
 * queues the item and raises a private event. WaitPicksAsync takes queued items one at a time,
 * moves each from unpicked to picked and fires PickedAsync, awaiting its handlers before counting
 * the pick. When the count hits zero or cancellation is seen as a flag, it disables the rest and
 * fires Finished with both lists. The queue keeps clicks made while a handler is still running, so
 * they are handled in order.
 */
using Facebook.Common;
using BB.Utils;
using Core;
using Core.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.Common.Managers.Picks.MultiPick
{
    public class MultiItemsPickManager : IMultiItemsPickManager
    {
        public AsyncEvent<ItemSelection> PickedAsync { get; }
        public AsyncEvent<PicksResult> Finished { get; }
        public int UnpickedAmount { get; private set; }

        private readonly IReadOnlyList<ItemSelection> _items;
        private readonly Queue<ItemSelection> _selectionQueue;
        /// <summary>
        /// The pick count can be smaller than the number of items, e.g. 3 picks among 9 items.
        /// </summary>
        private readonly int _initialUnpickedAmount;
        private List<ItemSelection> _picked;
        private List<ItemSelection> _unpicked;
        private CancellationTokenSource _endToken;

        private event Action<ItemSelection> ItemPicked = (a) => { };

        public MultiItemsPickManager(int totalPicksAmount, IReadOnlyList<ItemSelection> items)
        {
            _items = items;
            _selectionQueue = new Queue<ItemSelection>();
            _picked = new List<ItemSelection>(totalPicksAmount);
            _unpicked = new List<ItemSelection>(items);
            // Clicks are hooked once here; Reset keeps these subscriptions and only rebuilds the
            // lists.
            _unpicked.ForEach(i => i.Button.Clicked += () => OnItemClicked(i));
            _initialUnpickedAmount = totalPicksAmount;
            UnpickedAmount = totalPicksAmount;
            PickedAsync = new AsyncEvent<ItemSelection>();
            Finished = new AsyncEvent<PicksResult>();
        }

        public async Task WaitPicksAsync(CancellationToken token)
        {
            _endToken = CancellationTokenSource.CreateLinkedTokenSource(token);
            while (UnpickedAmount > 0 && !token.IsCancellationRequested)
            {
                ItemSelection item;
                try
                {
                    item = await WaitPickAsync(_endToken.Token);
                    // A cancellation seen as a flag breaks out and still disables items and fires
                    // Finished, while a thrown cancellation returns without firing it.
                    if (_endToken.IsCancellationRequested) break;
                    await PickedAsync.Fire(item);
                    if (_endToken.IsCancellationRequested) break;
                }
                catch (OperationCanceledException)
                {
                    return;
                }
                // Decremented only after PickedAsync handlers finish, so handlers still see the
                // current item counted as unpicked.
                UnpickedAmount--;
            }
            DisableItems();
            var result = new PicksResult(GetUnpickedItems(), GetPickedItems());
            await Finished.Fire(result);
        }

        public void DisableItems()
        {
            _unpicked.ForEach(i => i.Button.Disabled = true);
        }

        public void Reset()
        {
            // All items are re-enabled and clicks still queued from the previous round are dropped.
            foreach (var item in _items) item.Button.Disabled = false;
            _selectionQueue.Clear();
            UnpickedAmount = _initialUnpickedAmount;
            _picked = new List<ItemSelection>(_initialUnpickedAmount);
            _unpicked = new List<ItemSelection>(_items);
        }
        
        /// <summary>
        /// Returns the live list, which changes as picks are made and is replaced by Reset.
        /// </summary>
        public IReadOnlyCollection<ItemSelection> GetUnpickedItems() => _unpicked;

        public IReadOnlyCollection<ItemSelection> GetPickedItems() => _picked;

        private async Task<ItemSelection> WaitPickAsync(CancellationToken token)
        {
            // A click queued earlier is used at once instead of waiting for a new event.
            if (!_selectionQueue.Any())
            {
                // The event's value is not used because OnItemClicked enqueues the item before
                // raising it.
                await TaskUtils.FromEvent<ItemSelection>(s => ItemPicked += s, s => ItemPicked -= s, token);
            }

            var pick = _selectionQueue.Dequeue();
            _unpicked.Remove(pick);
            _picked.Add(pick);
            return pick;
        }

        private void OnItemClicked(ItemSelection item)
        {
            // Disabling at once stops the same button from being queued twice.
            item.Button.Disabled = true;
            _selectionQueue.Enqueue(item);
            ItemPicked(item);
        }        
    }
}

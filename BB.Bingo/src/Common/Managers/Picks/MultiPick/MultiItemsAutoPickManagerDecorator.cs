/*
 * Adds a time limit to another multi-item pick manager: the player picks freely until the timer
 * runs out, then the remaining picks are made automatically in random order. WaitPicksAsync runs
 * two tasks together, one forwarding the inner manager's picks and one waiting on the timer. A
 * shared token source ends the other task once either finishes. _pickTask holds the handler of the
 * pick in progress, so auto-clicks never overlap a running pick. Finished is the inner manager's
 * own event, and counts and item lists are read through from it.
 */
using Facebook.Common;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.Common.Managers.Picks.MultiPick
{
    public class MultiItemsAutoPickManagerDecorator : IMultiItemsPickManager
    {
        public AsyncEvent<ItemSelection> PickedAsync { get; }
        public AsyncEvent<PicksResult> Finished { get; }
        public int UnpickedAmount => _itemsPickManager.UnpickedAmount;

        private readonly IMultiItemsPickManager _itemsPickManager;
        private readonly IMiniGameTimer _timer;
        private readonly int _autoPickTimeMs;
        private readonly IFramePulse _framePulse;
        private readonly int _autoPickDelayMs;

        /// <summary>
        /// Cancelled when either the player's picks or the auto-picks are done, which stops the
        /// other task.
        /// </summary>
        private CancellationTokenSource _endTokenSource;
        /// <summary>
        /// Linked to the end source; it is also cancelled alone when the last item is picked, which
        /// stops the timer and any auto-picking.
        /// </summary>
        private CancellationTokenSource _timerTokenSource;
        /// <summary>
        /// Starts completed, so awaiting it before any pick does not block.
        /// </summary>
        private Task _pickTask = Task.CompletedTask;

        public MultiItemsAutoPickManagerDecorator(int autoPickTimeMs, IMultiItemsPickManager itemsPickManager, IMiniGameTimer timer, 
            IFramePulse framePulse, int autoPickDelayMs)
        {
            _itemsPickManager = itemsPickManager;
            _timer = timer;
            _autoPickTimeMs = autoPickTimeMs;
            _framePulse = framePulse;
            _autoPickDelayMs = autoPickDelayMs;

            PickedAsync = new AsyncEvent<ItemSelection>();
            Finished = _itemsPickManager.Finished;
        }

        public async Task WaitPicksAsync(CancellationToken token)
        {
            _endTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token);
            // The timer token is a child of the end token, so ending the whole wait also stops the
            // timer, but not the reverse.
            _timerTokenSource = CancellationTokenSource.CreateLinkedTokenSource(_endTokenSource.Token);

            await Task.WhenAll(WaitAutoPicksAsync(_endTokenSource), WaitManagerPicksAsync(_endTokenSource));
            // After both tasks end, waits one more auto-pick delay; only cancellation by the
            // caller's token is swallowed there.
            await WaitEndTimerAsync(token);
        }

        public void DisableItems()
        {
            _itemsPickManager.DisableItems();
        }

        public void Reset()
        {
            _itemsPickManager.Reset();
        }

        public IReadOnlyCollection<ItemSelection> GetUnpickedItems() =>
            _itemsPickManager.GetUnpickedItems();

        public IReadOnlyCollection<ItemSelection> GetPickedItems() =>
            _itemsPickManager.GetPickedItems();

        private Task OnItemPickedByPlayerAsync(ItemSelection item)
        {
            // The inner manager decrements its count only after PickedAsync handlers finish, so a
            // count of 1 here means this pick is the last.
            StopTimerIfLastItemPicked();
            _pickTask = PickedAsync.Fire(item);
            return _pickTask;
        }

        private void StopTimerIfLastItemPicked()
        {
            // Auto-clicked picks come through here too, so the last auto-pick also cancels the
            // timer token.
            if (UnpickedAmount == 1) _timerTokenSource.Cancel();
        }

        private async Task WaitManagerPicksAsync(CancellationTokenSource tokenSource)
        {
            _itemsPickManager.PickedAsync.Fired += OnItemPickedByPlayerAsync;
            try
            {
                await _itemsPickManager.WaitPicksAsync(tokenSource.Token);
            }
            catch (OperationCanceledException) {}
            finally
            {
                _itemsPickManager.PickedAsync.Fired -= OnItemPickedByPlayerAsync;
            }
            // Reached once the inner manager finishes or is cancelled, ending the timer task as
            // well.
            tokenSource.Cancel();
        }

        private async Task WaitAutoPicksAsync(CancellationTokenSource tokenSource)
        {
            try
            {
                await _timer.WaitAsync(_autoPickTimeMs, _framePulse, _timerTokenSource.Token);
                // If the player's picks already ended, nothing is left to auto-pick.
                if (tokenSource.Token.IsCancellationRequested) return;
                // Items are disabled first so the player cannot click while auto-picking starts.
                _itemsPickManager.DisableItems();
                // Lets a pick handler already running finish before checking whether it was the
                // last pick.
                await _pickTask;
                if (_timerTokenSource.Token.IsCancellationRequested) return;
                await AutoPickAsync(_timerTokenSource.Token);
                tokenSource.Cancel();
            }
            catch (OperationCanceledException)
            {
                // A pick handler still running is awaited so the method never returns mid-pick.
                await _pickTask;
            }
        }

        private async Task AutoPickAsync(CancellationToken token)
        {
            // Works on a shuffled copy so the auto-pick order is random, e.g. with 3 items left
            // and a 200 ms delay, all three are clicked 200 ms apart.
            var itemsToPick = _itemsPickManager.GetUnpickedItems().ToList();
            itemsToPick.Shuffle();
            while(UnpickedAmount > 0)
            {
                var item = itemsToPick.First();
                itemsToPick.Remove(item);
                // Each click waits for the previous pick's handler to finish.
                await _pickTask;
                if (token.IsCancellationRequested) return;
                // The click goes through the inner manager as a normal pick, so the count drops
                // and PickedAsync fires.
                item.Button.DoClick();
                await GameTimer.Wait(_autoPickDelayMs, _framePulse, token);
                token.ThrowIfCancellationRequested();
            }
        }

        private async Task WaitEndTimerAsync(CancellationToken token)
        {
            try
            {
                await GameTimer.Wait(_autoPickDelayMs, _framePulse, token);
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
            }
        }
    }
}

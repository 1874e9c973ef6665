/*
 * Runs a sequence of single picks, each with its own time limit, from one list of items; the
 * number of picks is the number of limits. For each pick it re-enables the items still unpicked
 * and hides the time warning. It then asks the factory for a one-pick auto-pick manager over those
 * items with that pick's limit and no auto-pick delay, and forwards its pick. When every pick is
 * done it fires Finished with the picked and unpicked items.
 */
using Facebook.Common;
using BB.Bingo.Common.MiniGame.Pick;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Utils;
using Core.Utils;
using Monosyne;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.Common.Managers.Picks.MultiPick
{
    internal class MultiItemsSeparateTimersAutoPickManager<T> : IMultiItemsPickManager
        where T : IPickMiniGameView, IResettableWarningTimerView
    {
        public AsyncEvent<ItemSelection> PickedAsync { get; }
        public AsyncEvent<PicksResult> Finished { get; }
        /// <summary>
        /// Counts down from the number of limits, e.g. 3 limits with one pick made gives 2.
        /// </summary>
        public int UnpickedAmount => _totalPicks - _pickedItems.Count;

        private readonly IMultiItemsAutoPickManagerFactory _multiItemsAutoPickManagerFactory;
        private readonly int _totalPicks;
        private readonly T _view;
        private readonly IReadOnlyList<int> _timeLimitsMs;
        private readonly IFramePulse _framePulse;
        
        private IReadOnlyList<ItemSelection> _unpickedItems;
        private List<ItemSelection> _pickedItems;

        public MultiItemsSeparateTimersAutoPickManager(
            IMultiItemsAutoPickManagerFactory multiItemsAutoPickManagerFactory,
            T view,
            IReadOnlyList<int> timeLimitsMs,
            IFramePulse framePulse)
        {
            _multiItemsAutoPickManagerFactory = multiItemsAutoPickManagerFactory;
            _view = view;
            _timeLimitsMs = timeLimitsMs;
            _totalPicks = _timeLimitsMs.Count;
            _framePulse = framePulse;

            PickedAsync = new AsyncEvent<ItemSelection>();
            Finished = new AsyncEvent<PicksResult>();

            _unpickedItems = view.SelectionItems;
            _pickedItems = new List<ItemSelection>();
        }

        public IReadOnlyCollection<ItemSelection> GetUnpickedItems() => _unpickedItems;

        public IReadOnlyCollection<ItemSelection> GetPickedItems() => _pickedItems.AsReadOnly();

        public async Task WaitPicksAsync(CancellationToken token)
        {
            var currentPickNumber = 0;
            while(currentPickNumber < _totalPicks)
            {
                EnableUnpickedItems();
                await _view.HideTimeWarningAsync();
                // A fresh manager per pick, limited to the items still unpicked, so an item can be
                // chosen only once.
                var pickManager = _multiItemsAutoPickManagerFactory.CreateWithSelectionItems(1, _unpickedItems, _view, _timeLimitsMs[currentPickNumber], 0, _framePulse);
                Func<ItemSelection, Task> onItemPicked = a =>
                {
                    // Other items are locked while the pick is handled; the next round re-enables
                    // them.
                    DisableItems();
                    _pickedItems.Add(a);
                    // The round manager has already moved the picked item out of its unpicked
                    // list, so this copy excludes it.
                    _unpickedItems = pickManager.GetUnpickedItems().ToList();
                    return PickedAsync.Fire(a);
                };
                pickManager.PickedAsync.Fired += onItemPicked;
                try
                {
                    await pickManager.WaitPicksAsync(token);
                }
                catch(OperationCanceledException) when (token.IsCancellationRequested) { }
                finally
                {
                    pickManager.PickedAsync.Fired -= onItemPicked;
                }
                // On caller cancellation the loop stops without firing Finished.
                if (token.IsCancellationRequested) return;
                currentPickNumber++;
            }

            var result = new PicksResult(GetUnpickedItems(), GetPickedItems());
            await Finished.Fire(result);
        }

        public void DisableItems()
        {
            _unpickedItems.ForEach(i => i.Button.Disabled = true);
        }

        public void Reset()
        {
            // Only picked buttons are re-enabled here; the full item list is then restored as
            // unpicked.
            _pickedItems.ForEach(pick => pick.Button.Disabled = false);
            _unpickedItems = _view.SelectionItems;
            _pickedItems = new List<ItemSelection>();
        }

        private void EnableUnpickedItems()
        {
            _unpickedItems.ForEach(pick => pick.Button.Disabled = false);
        }
    }
}

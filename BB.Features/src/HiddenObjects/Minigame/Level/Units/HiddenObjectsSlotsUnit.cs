/*
 * Feeds the level's hidden items into a fixed set of on-screen slots. All slot models wait in a
 * queue, and a slot presenter takes the next one when it opens. When an item is found, its slot
 * closes and is refilled from the queue. Progress is recalculated from the queue length and the
 * number of unclosed slots. AllSlotsCollected fires once the queue is empty and every slot is
 * closed. InitializeAsync loads the views of every queued slot up front.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.HiddenObjects.Common.Resources;
using BB.Features.HiddenObjects.Minigame.Level.Components;
using BB.Features.HiddenObjects.Minigame.Level.Views;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.HiddenObjects.Minigame.Level.Units
{
    internal class HiddenObjectsSlotsUnit : IHiddenObjectsSlotsUnit
    {
        private readonly IHiddenObjectsLevelControlPopupView       _hiddenObjectsLevelControlPopupView;
        private readonly int                                       _levelThemeId;
        private readonly int                                       _totalItemsToFindCount;
        private readonly HiddenObjectsSlotPresenter[]              _slotPresenters;
        private readonly Queue<HiddenObjectsSlotViewModel> _slotsQueue;
        private readonly Random                                    _random;

        public HiddenObjectsSlotsUnit(int levelThemeId, SlotModel[] slots, IHiddenObjectsLevelControlPopupView hiddenObjectsLevelControlPopupView, IHiddenObjectsViewFactory hiddenObjectsViewFactory)
        {
            _hiddenObjectsLevelControlPopupView = hiddenObjectsLevelControlPopupView;
            _levelThemeId = levelThemeId;
            // Counts slot models, not on-screen slots; slots are built from the popup view's slot
            // components.
            _totalItemsToFindCount = slots.Length;
            _slotPresenters = _hiddenObjectsLevelControlPopupView.SlotComponents
                .SelectArray(sc => new HiddenObjectsSlotPresenter(sc));
            _slotsQueue = new Queue<HiddenObjectsSlotViewModel>( slots.Select(s => new HiddenObjectsSlotViewModel(s, hiddenObjectsViewFactory)));
            _random = new Random();
        }

        public event Action<int> SlotActivated      = delegate {};
        public event Action      AllSlotsCollected = delegate {};

        /// <summary>
        /// Item ids still waiting in the queue, in the order they will be shown.
        /// </summary>
        public int[] NotDisplayedItems => _slotsQueue.SelectArray(s => s.ItemId);

        public async Task<IOperationResult> InitializeAsync(IViewContext viewContext, CancellationToken token)
        {
            // All slots load in parallel. The result is Cancelled if the token fired or if any
            // single load reported cancellation.
            var initializeTasks = _slotsQueue.SelectArray(s => s.InitializeAsync(_levelThemeId, viewContext, token));
            await Task.WhenAll(initializeTasks);

            if (token.IsCancellationRequested)
            {
                return OperationResult.Cancelled;
            }
            if (initializeTasks.Any(t => t.Result.IsCancelled))
            {
                return OperationResult.Cancelled;
            }
            
            UpdateProgress();
            return OperationResult.Completed;
        }

        public Task OpenActiveSlotsAsync()
        {
            // Slots that still hold an item replay their open state, and closed slots pull the
            // next queued item.
            return Task.WhenAll(_slotPresenters.Select(s => !s.IsClosed ? s.SlotComponent.OpenAsync() : OpenSlotForNextItemAsync(s)));
        }

        public bool TryLockActiveItem(int itemId)
        {
            // Locks the first open slot holding this item, and returns false if no slot shows it.
            var slot = _slotPresenters.FirstOrDefault(m => m.HasOpenedItemId(itemId));
            if (slot != null)
            {
                slot.LockSlot();
                return true;
            }
            return false;
        }

        public bool TryLockRandomActiveItem(out int itemId)
        {
            var slots = _slotPresenters.Where(m => m.IsOpened).ToArray();
            if (slots.Length > 0)
            {
                // Picks uniformly among opened slots. itemId is -1 when no slot is open.
                var slot = slots[_random.Next(slots.Length)];
                itemId = slot.LockSlot();
                return true;
            }

            itemId = -1;
            return false;
        }

        public async Task ReopenSlotWithNextItemAsync(int itemId, CancellationToken token)
        {
            var slotPresenter = _slotPresenters.FirstOrDefault(m => m.HasShowedItemId(itemId));
            if (slotPresenter == null)
            {
                return;
            }

            // Progress is updated before the close animation, and the next item is requested only
            // after that animation ends. A cancelled token leaves the slot closed.
            await CloseSlotAsync(slotPresenter);
            if (token.IsCancellationRequested)
            {
                return;
            }

            await OpenSlotForNextItemAsync(slotPresenter);
        }

        private async Task OpenSlotForNextItemAsync(HiddenObjectsSlotPresenter slotPresenter)
        {
            // When the queue is empty the slot stays closed. AllSlotsCollected fires only when
            // every slot is closed.
            if (_slotsQueue.TryDequeue(out var slotModel))
            {
                var itemId = slotPresenter.OpenSlot(slotModel);
                SlotActivated(itemId);
                await slotPresenter.SlotComponent.OpenAsync();
            }
            else if (_slotPresenters.All(x => x.IsClosed))
            {
                AllSlotsCollected();
            }
        }

        private Task CloseSlotAsync(HiddenObjectsSlotPresenter slotPresenter)
        {
            slotPresenter.CloseSlot();
            UpdateProgress();
            return slotPresenter.SlotComponent.CloseAsync();
        }

        private void UpdateProgress()
        {
            // Items counted as found are those neither queued nor shown in an unclosed slot.
            // Example: 10 items, with 4 queued and 3 unclosed slots, give 10 - (4 + 3) = 3.
            var progress = _totalItemsToFindCount - (_slotsQueue.Count + _slotPresenters.Count(v => !v.IsClosed));
            _hiddenObjectsLevelControlPopupView.SetProgress(progress, _totalItemsToFindCount);
        }
    }
}

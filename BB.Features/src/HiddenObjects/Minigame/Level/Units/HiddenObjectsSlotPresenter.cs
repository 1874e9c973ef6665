/*
 * Tracks the state of one slot component as Closed, Opened or Locked, together with the item id it
 * shows. OpenSlot fills the component from a view model and marks the slot opened. LockSlot keeps
 * the id but moves the slot to Locked, and CloseSlot forgets the id. HasOpenedItemId matches
 * opened slots only, while HasShowedItemId also matches locked ones.
 */
using System;
using BB.Assets;
using BB.Features.HiddenObjects.Minigame.Level.Components;

namespace BB.Features.HiddenObjects.Minigame.Level.Units
{
    internal sealed class HiddenObjectsSlotPresenter
    {
        private enum SlotComponentState
        {
            Opened,
            Locked,
            Closed
        }

        public bool IsOpened => _state == SlotComponentState.Opened;

        public bool IsClosed => _state == SlotComponentState.Closed;

        public readonly IHiddenObjectsSlotComponent SlotComponent;
        private SlotComponentState _state;

        /// <summary>
        /// Meaningful only while the slot is not Closed, which both Has* checks test first. It is 0
        /// before the first OpenSlot and -1 after CloseSlot.
        /// </summary>
        private int _itemId;

        public HiddenObjectsSlotPresenter(IHiddenObjectsSlotComponent slotComponent)
        {
            SlotComponent = slotComponent;
            _state = SlotComponentState.Closed;
        }

        /// <summary>
        /// Returns the id held before locking and does not check the previous state, so on a closed
        /// slot it returns 0 or -1.
        /// </summary>
        public int LockSlot()
        {
            _state = SlotComponentState.Locked;
            return _itemId;
        }

        public void CloseSlot()
        {
            _itemId = -1;
            _state = SlotComponentState.Closed;
        }

        public bool HasOpenedItemId(int itemId)
        {
            return _state == SlotComponentState.Opened && _itemId == itemId;
        }

        public bool HasShowedItemId(int itemId)
        {
            return _state != SlotComponentState.Closed && _itemId == itemId;
        }

        public int OpenSlot(HiddenObjectsSlotViewModel slotViewModel)
        {
            // Four cases: views with a description, views only, a description only, or neither,
            // which throws.
            if (slotViewModel.TryGetViews(out var views))
            {
                var (imageView, overlayView) = views;
                if (slotViewModel.TryGetDescription(out var description))
                {
                    SlotComponent.Setup(imageView, overlayView, description);
                }
                else
                {
                    SlotComponent.Setup(imageView, overlayView);
                }
            }
            else
            {
                if (slotViewModel.TryGetDescription(out var description))
                {
                    SlotComponent.Setup(description);
                }
                else
                {
                    throw new NotSupportedException("Slot can not be without icon and description at the same time.");
                }
            }

            // State and id change only after Setup succeeds, so the exception path leaves the
            // previous state and id untouched.
            _state = SlotComponentState.Opened;
            _itemId = slotViewModel.ItemId;
            return _itemId;
        }
    }
}

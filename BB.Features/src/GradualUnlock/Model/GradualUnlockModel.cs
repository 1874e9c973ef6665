/*
 * Base state for a gradually unlocked feature: its lock state and the set of UI items still
 * locked. Updated is raised only when the state or the item set actually changes.
 */
using System;
using System.Collections.Generic;
using BB.Utils;

namespace BB.Features.GradualUnlock.Model
{
    public abstract class GradualUnlockModel
    {
        /// <summary>
        /// Starts with an empty handler, so Invoke never hits a null delegate.
        /// </summary>
        public event Action Updated = () => { };

        private readonly HashSet<GradualUnlockLockableItem> _lockableItems;
        
        private GradualUnlockState _state;

        public readonly GradualUnlockFeature Feature;

        protected GradualUnlockModel(GradualUnlockFeature feature)
        {
            Feature = feature;
            _lockableItems = new HashSet<GradualUnlockLockableItem>();
        }

        public GradualUnlockState State
        {
            get => _state;
            set
            {
                // Assigning the current value again raises nothing.
                if (_state == value) return;
                
                _state = value;
                Updated.Invoke();
            }
        }

        public bool WasOpenedFromUnlockedPopup { get; set; }

        public void AddLockableItems(IEnumerable<GradualUnlockLockableItem> items) 
            => items.ForEach(AddLockableItem);

        public void AddLockableItem(GradualUnlockLockableItem item)
        {
            // Adding an item already present raises nothing.
            if (_lockableItems.Add(item))
                Updated.Invoke();
        }

        /// <summary>
        /// An item counts as locked while it remains in the set.
        /// </summary>
        public bool HasLockedItem(GradualUnlockLockableItem item) => _lockableItems.Contains(item);

        public void UnlockItem(GradualUnlockLockableItem item)
        {
            // Unlocking an absent item raises nothing.
            if (_lockableItems.Remove(item)) 
                Updated.Invoke();
        }
    }
}

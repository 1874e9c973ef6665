/*
 * Holds a set id and a priority, and raises PropertyChanged when its availability flips so that a
 * containing collection can re-sort. Items order available before unavailable, then higher
 * priority before lower.
 */
using System;

namespace BB.Bingo.Common.PriorityItemsService
{
    using BB.Utils;

    public class ObservablePriorityItem<TPriority> : IObservableItem, IComparable<ObservablePriorityItem<TPriority>>
        where TPriority : IComparable
    {
        private bool _isAvailable;

        public event Action PropertyChanged = () => { };

        public TPriority Priority { get; }
        public string SetId { get; }

        public bool IsAvailable
        {
            get => _isAvailable;
            set
            {
                // Setting the same value raises no event, which avoids needless order checks in
                // the owning set.
                if (value == _isAvailable)
                    return;

                _isAvailable = value;
                PropertyChanged();
            }
        }

        public ObservablePriorityItem(string setId, TPriority priority)
        {
            Priority = priority;
            SetId = setId;
        }

        public int CompareTo(ObservablePriorityItem<TPriority> other)
        {
            if (ReferenceEquals(this, other)) return 0;
            if (other == null) return 1;

            // The operands are reversed, so an available item sorts first: for this available and
            // other not, false.CompareTo(true) is -1.
            var availabilityComparison = other.IsAvailable.CompareTo(IsAvailable);
            if (availabilityComparison != 0) return availabilityComparison;

            // Reversed again for descending priority: with both available, an item of priority 5
            // compared to one of 3 gives 3.CompareTo(5) = -1, so 5 comes first.
            return other.Priority.CompareTo(Priority);
        }
    }
}

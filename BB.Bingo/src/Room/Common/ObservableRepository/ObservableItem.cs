/*
 * Holds one value and raises PropertyChanged on every assignment, even when the new value equals
 * the old one. Construction does not raise the event.
 */
using System;
using BB.Utils;

namespace BB.Bingo.Room.Common.ObservableRepository
{
    public class ObservableItem<T> : IObservableItem
    {
        /// <summary>
        /// Starts with an empty handler so the setter can invoke the event when nobody has
        /// subscribed.
        /// </summary>
        public event Action PropertyChanged = () => { };
        
        private T _value;

        public ObservableItem(T value = default)
        {
            _value = value;
        }
        
        public T Value
        {
            get => _value;
            set
            {
                _value = value;
                PropertyChanged.Invoke();
            }
        }
    }
}

/*
 * Holds a value and raises ValueChanged with the new value when an assignment differs by the
 * comparer; PreviousValue keeps what was held before the last real change.
 */
using System;
using System.Collections.Generic;

namespace BB.Utils
{
    public class ObservableObject<T>
    {
        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event Action<T> ValueChanged = v => {};

        public T PreviousValue { get; private set; }

        private T _value;

        private readonly IEqualityComparer<T> _comparer;

        public ObservableObject(T initialValue = default(T), IEqualityComparer<T> comparer = null)
        {
            _value = initialValue;
            PreviousValue = initialValue;
            _comparer = comparer ?? EqualityComparer<T>.Default;
        }

        public T Value
        {
            get => _value;
            set
            {
                if (!_comparer.Equals(_value, value))
                {
                    PreviousValue = _value;
                    _value = value;
                    ValueChanged(value);
                }
            }
        }

        /// <summary>
        /// Builds a new instance, so assigning a T to an ObservableObject variable replaces the
        /// object and raises no event on the old one.
        /// </summary>
        public static implicit operator ObservableObject<T>(T value)
        {
            return new ObservableObject<T>(value);
        }

        public static implicit operator T(ObservableObject<T> observableObject)
        {
            return observableObject.Value;
        }
    }
}

/*
 * Holds one optional setting value and raises ValueChanged whenever it changes.
 */
using Core.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace BB.Features.Settings
{
    [DebuggerDisplay("Value = {Value}")]
    public class SettingProperty<T>
    {
        private T _value;

        public event Action<T> ValueChanged = delegate { };
        public SettingProperty()
        {
        }

        public SettingProperty(T value)
        {
            HasValue = true;
            _value = value;
        }

        public T Value
        {
            get
            {
                if (!HasValue)
                {
                    throw new InvalidOperationException("Property must have a value.");
                }

                return _value;
            }
            set
            {
                // Assigning an equal value to a property that already has one is ignored and
                // raises no event. The first assignment always fires, even with default(T).
                if (HasValue && EqualityComparer<T>.Default.Equals(_value, value))
                {
                    return;
                }

                HasValue = true;
                _value = value;
                ValueChanged.Invoke(value);
            }
        }

        public IDisposable Bind(Action<T> callback)
        {
            // The callback runs at once with the current value, which throws if none is set. It
            // then receives later changes until the returned handle is disposed.
            callback.Invoke(Value);
            ValueChanged += callback;
            return new Disposable(() => ValueChanged -= callback);
        }

        public T GetValueOrDefault(T defaultValue = default(T))
        {
            return HasValue ? Value : defaultValue;
        }

        public bool HasValue { get; private set; }

        // Automatic cast to inner type
        public static implicit operator T(SettingProperty<T> property)
        {
            // Unlike Value, this reads the field directly, so an unset property converts to
            // default(T) instead of throwing.
            return property._value;
        }
    }
}

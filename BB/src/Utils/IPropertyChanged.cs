/*
 * A PropertyChanged event passing a value of covariant type T to listeners.
 */
using System;

namespace BB.Utils
{
    public interface IPropertyChanged<out T>
    {
        event Action<T> PropertyChanged;
    }
}

/*
 * A PropertyChanged event with no arguments, unlike IPropertyChanged<T>.
 */
using System;

namespace BB.Utils
{
    public interface IObservableItem
    {
        event Action PropertyChanged;
    }
}

/*
 * Observable value that pulls its next value from a delegate on Refresh; ValueChanged fires only
 * if that value differs by the default comparer.
 */
using System;

namespace BB.Utils
{
    public class RefreshableObservableObject<T> : ObservableObject<T>
    {
        private readonly Func<T> _getValueFunc;
        
        public RefreshableObservableObject(Func<T> getValueFunc, T initialValue = default(T)) : base(initialValue)
        {
            _getValueFunc = getValueFunc;
        }

        public void Refresh()
        {
            Value = _getValueFunc();
        }
    }
}

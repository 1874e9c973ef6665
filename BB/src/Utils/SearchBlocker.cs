/*
 * Passes search input to Search at once unless blocked. While a block is held input is only
 * remembered, and ending the block sends the latest input if it differs from the last one sent.
 */
using System;
using Core.Utils;

namespace BB.Utils
{
    public class SearchBlocker
    {
        public event Action<string> Search = s => { };
        
        private string _searchString;
        private string _lastDispatchedSearchString;
        private bool _isBlocked;

        public void InputChanged(string input)
        {
            _searchString = input;
            if (!_isBlocked)
            {
                _lastDispatchedSearchString = _searchString;
                Search(_searchString);
            }
        }

        public IDisposable Block()
        {
            _isBlocked = true;
            // The returned Disposable wraps UnBlock, which ends the block.
            return new Disposable(UnBlock);
        }

        private void UnBlock()
        {
            _isBlocked = false;
            if (_lastDispatchedSearchString != _searchString)
            {
                _lastDispatchedSearchString = _searchString;
                Search(_searchString);
            }
        }
    }
}

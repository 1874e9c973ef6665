/*
 * Keeps open cancellable items in the order they were registered, with the newest last, and raises
 * Updated after each Register or Unregister. Updated starts with an empty handler, so it can be
 * invoked without a null check.
 */
using System;
using System.Collections.Generic;

namespace BB.Controllers
{
    public class NavigationStack
    {
        private readonly LinkedList<ICancallable> _stack;

        public event Action Updated = () => { };

        public NavigationStack()
        {
            _stack = new LinkedList<ICancallable>();
        }

        public void Register(ICancallable item)
        {
            _stack.AddLast(item);
            Updated();
        }

        public void Unregister(ICancallable item)
        {
            _stack.Remove(item);
            Updated();
        }

        public ICancallable Last()
        {
            if (_stack.Count == 0)
            {
                return null;
            }

            return _stack.Last.Value;
        }

        public bool CancelLast()
        {
            if (_stack.Count == 0)
            {
                return false;
            }

            // Only the newest item is asked to cancel. The result is true unless its Cancel
            // reports Exit, and an empty stack gives false.
            return _stack.Last.Value.Cancel() != CancelResult.Exit;
        }
    }
}

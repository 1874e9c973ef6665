/*
 * Counts nested locks. It raises LockChanged with true only when the count goes from 0 to 1, and
 * with false only when the count returns to 0. Each Lock call returns a handle whose disposal
 * unlocks.
 */
using Core.Events;
using Core.Utils;
using System;

namespace BB.Features.Chef.Infrastructure
{
    internal abstract class GroupLocker : IGroupLocker
    {
        public HistoricalEventSource<bool> LockChanged { get; } = new HistoricalEventSource<bool>();

        private uint _lockCount;

        public IDisposable Lock()
        {
            _lockCount++;

            if (_lockCount == 1)
            {
                LockChanged.Raise(true);
            }

            return new Core.Utils.Disposable(Unlock);
        }

        private void Unlock()
        {
            // An unlock at zero is ignored, so the unsigned count cannot wrap around and no extra
            // false event is raised.
            if (_lockCount == 0)
            {
                return;
            }

            _lockCount--;

            if (_lockCount == 0)
            {
                LockChanged.Raise(false);
            }
        }
    }
}

/*
 * Counted spin mode with events for spins used and added, active and last-spin flags, and add,
 * use, end calls.
 */
using System;

namespace BB.Slots.Common.Data
{
    public interface ISpinMode
    {
        event Action<int> SpinUsed;
        event Action<int> SpinsAdded;
        int SpinsCount { get; }
        bool IsActive { get; }
        bool IsLastSpin { get;}
        void AddSpins(int count);
        void UseSpin();
        void EndSpin();
    }
}

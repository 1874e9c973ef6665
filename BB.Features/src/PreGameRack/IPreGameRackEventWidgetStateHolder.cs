/*
 * Holds the locked state of the pre-game rack event widget. The widget is unlocked either by
 * awaiting UnlockAsync or at once by SetUnlocked.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.PreGameRack
{
    public interface IPreGameRackEventWidgetStateHolder
    {
        event Action Unlocking;
        event Action Unlocked;

        bool IsLocked { get; }

        Task UnlockAsync(CancellationToken token);
        void SetUnlocked();
    }
}

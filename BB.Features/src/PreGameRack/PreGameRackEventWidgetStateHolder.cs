/*
 * A widget state that is always unlocked: IsLocked is false, unlocking completes at once, and the
 * events start with empty handlers and are never raised here.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.PreGameRack
{
    public class PreGameRackEventWidgetStateHolder : IPreGameRackEventWidgetStateHolder
    {
        public event Action Unlocking = () => { };
        public event Action Unlocked = () => { };

        public bool IsLocked => false;

        public void SetUnlocked() { }
        public Task UnlockAsync(CancellationToken token) => Task.CompletedTask;
    }
}

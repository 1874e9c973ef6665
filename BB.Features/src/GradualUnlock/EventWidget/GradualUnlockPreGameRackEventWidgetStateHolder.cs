/*
 * Exposes the special-events gradual unlock state to the pre-game rack widget and turns an unlock
 * into an awaitable handshake: UnlockAsync raises Unlocking and its task completes once
 * SetUnlocked raises Unlocked.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using BB.Features.PreGameRack;
using Core.Utils;

namespace BB.Features.GradualUnlock.EventWidget
{
    internal class GradualUnlockPreGameRackEventWidgetStateHolder : IPreGameRackEventWidgetStateHolder
    {
        private readonly GradualUnlockModel _model;

        public event System.Action Unlocking = () => { };
        public event System.Action Unlocked = () => { };

        public GradualUnlockPreGameRackEventWidgetStateHolder(IGradualUnlockRepository repository)
        {
            // The model is fetched once here, and IsLocked reads its State afresh on each call.
            _model = repository.Get(GradualUnlockFeature.SpecialEvents);
        }

        public bool IsLocked => _model.State == GradualUnlockState.Locked;

        public Task UnlockAsync(CancellationToken token)
        {
            // Subscribes to Unlocked before raising Unlocking, so a listener that calls
            // SetUnlocked synchronously still completes the task.
            var task = TaskUtils.FromEventSafe(handler => Unlocked += handler, handler => Unlocked -= handler, token);
            
            Unlocking();
            
            return task;
        }

        public void SetUnlocked()
        {
            Unlocked();
        }
    }
}

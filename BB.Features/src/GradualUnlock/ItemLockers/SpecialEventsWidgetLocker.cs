/*
 * Unlocks the room icon item of the special-events feature while the feature is Unlocking and the
 * bingo view scene is active. It first unlocks the pre-game rack event widget and then marks the
 * item unlocked.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using BB.Features.PreGameRack;
using BB.Features.Utils;

namespace BB.Features.GradualUnlock.ItemLockers
{
    internal class SpecialEventsWidgetLocker : IGradualUnlockItemLocker
    {
        private readonly ISceneHolder _sceneHolder;
        private readonly IPreGameRackEventWidgetStateHolder _eventWidgetStateHolder;
        private readonly IGradualUnlockRepository _repository;

        public SpecialEventsWidgetLocker(
            ISceneHolder sceneHolder,
            IPreGameRackEventWidgetStateHolder eventWidgetStateHolder,
            IGradualUnlockRepository repository)
        {
            _sceneHolder = sceneHolder;
            _eventWidgetStateHolder = eventWidgetStateHolder;
            _repository = repository;
        }

        public async Task TryUnlockAsync(CancellationToken token)
        {
            // All four conditions must hold; otherwise the method completes without awaiting
            // anything.
            if (_repository.TryGet(GradualUnlockFeature.SpecialEvents, out var model)
                && model.State == GradualUnlockState.Unlocking
                && model.HasLockedItem(GradualUnlockLockableItem.RoomIcon)
                && _sceneHolder.Scene == SceneType.BingoView)
            {
                await _eventWidgetStateHolder.UnlockAsync(token);

                // The model is updated only if the token was not cancelled during the widget
                // unlock. A cancelled attempt leaves RoomIcon locked, so a later call passes the
                // guards again.
                if (!token.IsCancellationRequested)
                {
                    model.UnlockItem(GradualUnlockLockableItem.RoomIcon);
                }
            }
        }
    }
}

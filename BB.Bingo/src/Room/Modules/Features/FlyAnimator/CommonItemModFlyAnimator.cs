/*
 * Plays a modifier's fly animation with sound. Views come from per-modifier pools, and the sound
 * player comes from the provider for the same modifier. The movement itself is done by the shared
 * item fly animator. ItemFlyAnimationParameters holds the move data that the modifier-specific
 * parameters build on.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Pools;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.Room.Common.Mods.ModViews;
using Core;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Modules.Features.FlyAnimator
{
    internal class CommonItemModFlyAnimator : IItemModFlyAnimator, IDisposable
    {
        private const string ReachedSoundId = "sound_reached";
        private const string FlySoundId = "sound_fly";
        private readonly IItemFlyAnimator _itemFlyAnimator;
        private readonly IFeatureModsSoundPlayerProvider _modSoundPlayerProvider;
        private readonly ObjectPoolsContainer<IModFlyAnimView, BingoModifiers> _roomModsViewPoolProvider;
        private IBingoSoundPlayer _soundPlayer;
        
        public CommonItemModFlyAnimator(
            IItemFlyAnimator itemFlyAnimator,
            ICellModsViewFactory cellModsFactory,
            IFeatureModsSoundPlayerProvider modSoundPlayerProvider)
        {
            _itemFlyAnimator = itemFlyAnimator;
            // One pool container serves all modifiers: GetViewsPool hands out the pool for a
            // modifier, and GetFlyViewAsync is given to the container to make views.
            _roomModsViewPoolProvider =
                new ObjectPoolsContainer<IModFlyAnimView, BingoModifiers>(cellModsFactory.GetFlyViewAsync);
            _modSoundPlayerProvider = modSoundPlayerProvider;
        }

        public async Task PlayModFlyAnimationAsync(ContainerNode animationNode,
            ItemModFlyAnimationParameters flyAnimationParameters,
            CancellationToken token)
        {
            var pool = _roomModsViewPoolProvider.GetViewsPool(flyAnimationParameters.BingoModifier);
            var result = await pool.TakeOneAsync(token);

            // If taking a view is cancelled, no sound player is fetched and no animation runs.
            if (result.IsCancelled)
            {
                return;
            }

            var view = result.Result;
            _soundPlayer = _modSoundPlayerProvider.Provide(flyAnimationParameters.BingoModifier);

            // The three callbacks are set on the shared item animator on every call, replacing
            // those of the previous call. The fly sound starts and stops with the flight, and the
            // reached sound plays when the sequence completes.
            _itemFlyAnimator.OnFlyingStarted = new FuncIntervalAction(() =>
                _soundPlayer.PlaySound(FlySoundId));
            _itemFlyAnimator.OnFlyingEnded = new FuncIntervalAction(() =>
                _soundPlayer.StopSound(FlySoundId));
            _itemFlyAnimator.OnSequenceCompleted = new FuncIntervalAction(() =>
                _soundPlayer.PlaySound(ReachedSoundId));

            await _itemFlyAnimator.PlayFlyAnimationAsync(animationNode, view, flyAnimationParameters, token);

            // The view goes back to its modifier's pool once the animation task completes.
            pool.Return(view);
        }
        
        public void Dispose()
        {
            _roomModsViewPoolProvider.Dispose();
        }
    }
    
    /// <summary>
    /// Holds one item flight's data in read-only fields: start and end points, move duration in
    /// milliseconds, scale, and a completion callback.
    /// </summary>
    internal class ItemFlyAnimationParameters
    {
        public readonly Monosyne.Vector2D FromPoint;
        public readonly Monosyne.Vector2D ToPoint;
        public readonly float MoveItemDurationMs;
        public readonly Monosyne.Vector2D MoveItemScale;
        public readonly Action FlyCompletedAction;
        
        /// <summary>
        /// The form without a scale (BB.Bingo's Merge and BingoProgressive): the item keeps its size.
        /// </summary>
        public ItemFlyAnimationParameters(Monosyne.Vector2D fromPoint, Monosyne.Vector2D toPoint, float moveItemDurationMs)
            : this(fromPoint, toPoint, moveItemDurationMs, new Monosyne.Vector2D(1f, 1f))
        {
        }

        public ItemFlyAnimationParameters(Monosyne.Vector2D fromPoint, 
            Monosyne.Vector2D toPoint,
            float moveItemDurationMs,
            Monosyne.Vector2D moveItemScale, 
            Action flyCompletedAction = null)
        {
            FromPoint = fromPoint;
            ToPoint = toPoint;
            MoveItemDurationMs = moveItemDurationMs;
            MoveItemScale = moveItemScale;
            // A missing completion action becomes a no-op, so FlyCompletedAction is never null and
            // can be invoked without a check.
            FlyCompletedAction = flyCompletedAction ?? (()=>{});
        }
    }
}

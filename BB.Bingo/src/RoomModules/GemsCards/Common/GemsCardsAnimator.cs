/*
 * Flies a pooled item view from one point to another inside a render container and plays sounds
 * around the flight. Views come from a pool container keyed by modifier, filled by the cell mods
 * factory. The public method always uses the GemsCards modifier and its sound player. Each flight
 * takes a view from the pool, builds a four-point movement path in the container's local space,
 * and plays a fly sound while the move action runs. It then stops that sound and returns the view
 * to the pool, and plays a reached sound only if the token was not cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Actions;
using BB.Bingo.Common.Pools;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Common.Views;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomModules.GemsCards.RoundProgressBar;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.GemsCards.Common
{
    internal class GemsCardsAnimator : IGemsCardsAnimator
    {
        /// <summary>
        /// Passed as ScaleCoeff with Scale enabled, so the moved view keeps a 1:1 scale during the
        /// flight.
        /// </summary>
        private static readonly Vector2D MoveItemScale = new Vector2D(1f, 1f);
        private const string ReachedSoundId = "sound_reached";
        private const string FlySoundId = "sound_fly";
        /// <summary>
        /// Length of one flight from start point to progress bar, in milliseconds.
        /// </summary>
        private const int MoveItemDurationMs = 660;
        private const float MoveItemDownScale = 1f;
        private readonly IBingoSoundPlayer _soundPlayer;
        private readonly ObjectPoolsContainer<IPlayableContentView, BingoModifiers> _objectPoolsContainer;

        public GemsCardsAnimator(ICellModsViewFactory cellModsFactory,
            IFeatureModsSoundPlayerProvider modSoundPlayerProvider)
        {
            // One player for the GemsCards modifier, used for both the fly and the reached sounds.
            _soundPlayer = modSoundPlayerProvider.Provide(BingoModifiers.GemsCards);
            // Pools are keyed by modifier, and new views are obtained through the factory's
            // GetHideViewAsync.
            _objectPoolsContainer = new ObjectPoolsContainer<IPlayableContentView, BingoModifiers>(cellModsFactory.GetHideViewAsync);
        }

        public Task PlayMoveItemToProgressBarAnimationAsync(Vector2D fromPoint, Vector2D toPoint, ContainerNode renderView, CancellationToken token)
        {
            // Forwards to the private overload with the modifier fixed to GemsCards and the player
            // created in the constructor.
            return PlayMoveItemToProgressBarAnimationAsync(fromPoint, toPoint, renderView, BingoModifiers.GemsCards, _soundPlayer, token);
        }

        public void Dispose()
        {
            _objectPoolsContainer.Dispose();
        }

        /// <summary>
        /// Builds a path of four points in which the start and end points each appear twice, all
        /// taken into the container's space.
        /// </summary>
        private static MovementParams GetCollectItemMoveParams(Vector2D fromPoint, Vector2D toPoint, AbstractNode container)
        {
            var points = new Vector2D[]
            {
                fromPoint,
                fromPoint,
                toPoint,
                toPoint
            };
            for (int i = 0; i < points.Length; i++)
            {
                // Maps each point through the inverse of the container's transform, so the path is
                // in the same coordinates as the view drawn inside that container.
                points[i] = container.TransformModel.InvertTransformVector(points[i]);
            }

            return new MovementParams
            {
                PathPoints = points,
                DurationMs = MoveItemDurationMs,
                Scale = true,
                ScaleCoeff = MoveItemScale
            };
        }
        
        private async Task PlayMoveItemToProgressBarAnimationAsync(Vector2D fromPoint, Vector2D toPoint, ContainerNode renderView, 
            BingoModifiers mod, 
            IBingoSoundPlayer soundPlayer,
            CancellationToken token)
        {
            var pool = _objectPoolsContainer.GetViewsPool(mod);
            var viewResult = await pool.TakeOneAsync(token);
            // A cancelled take yields no view, so nothing is animated, no sound is played and
            // nothing goes back to the pool.
            if (viewResult.IsCancelled)
            {
                return;
            }

            var view = viewResult.Result;
            var moveParams = GetCollectItemMoveParams(fromPoint, toPoint, renderView);
            var action = new GemsCardsItemCollectMoveAction(renderView, view, new[] { moveParams });
            soundPlayer.PlaySound(FlySoundId);
            await action.StartActionAsync(renderView.GetFramePulse(), token);
            // The fly sound is stopped and the view returned even after cancellation, so the
            // pooled view is handed back in both cases.
            soundPlayer.StopSound(FlySoundId);
            pool.Return(view);
            // Only a flight that ran to the end plays the reached sound.
            if (token.IsCancellationRequested) 
                return;
            soundPlayer.PlaySound(ReachedSoundId);
        }
    }
}

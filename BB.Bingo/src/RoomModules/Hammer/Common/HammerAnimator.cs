/*
 * Plays the hammer feature's animations: hammer items flying to a progress bar, a dragon flame
 * filling a ladder, reward boxes and reward labels flying to a holder, and magic dust flying into
 * the progress bar. Each public method builds a chain of Sequence, Parallel, FuncAction and move
 * actions and awaits it on a frame pulse with a cancellation token. The only state kept between
 * calls is the hammer sound player and a pool of flying item views keyed by modifier, both set up
 * in the constructor. Views made by the views factory for a single call are added to a holder,
 * animated, then removed and destroyed. Dispose releases the pooled views.
 */
using BB.Assets;
using BB.Bingo.Common.Actions;
using BB.Bingo.Common.Pools;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Common.Views;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomModules.Hammer.Common.Models;
using BB.Bingo.RoomModules.Hammer.MiniGame.Views;
using BB.Bingo.RoomModules.Hammer.MiniGame.Views.HammerLadder;
using BB.Bingo.RoomModules.Hammer.RoundBar;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Mods.Factories;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.Hammer.Common
{
    internal class HammerAnimator : IHammerAnimator, IDisposable
    {
        private const string BarIncreasingSoundId = "sound_meter_rise";
        private const string FlySoundId = "sound_fly";
        private const string FlySuperSoundId = "sound_fly_super";
        private const string ReachedSoundId = "sound_reached";
        private const string SmallRewardSoundId = "sound_small_reward";

        /// <summary>
        /// Length of the counting animation in the small reward label, from the level's first
        /// current reward amount up to the new reward amount.
        /// </summary>
        public const int RewardAmountAnimationDurationMs = 1_000;
        /// <summary>
        /// Total duration of the collect flight path built by GetCollectItemMoveParams.
        /// </summary>
        public const int MoveItemDurationMs = 660;
        
        /// <summary>
        /// Scale coefficient handed to the collect movement together with Scale = true.
        /// </summary>
        public static readonly Vector2D MoveItemScale = new(0.6f, 0.6f);
        /// <summary>
        /// Used by CalculateFlySpeedMs, so fly durations grow with distance: 300 pixels gives 300 /
        /// 1.5 = 200 ms.
        /// </summary>
        private const float FlySpeedPixelPerMs = 1.5f;

        private readonly IHammerViewsFactory _hammerViewsFactory;
        private readonly IBingoSoundPlayer _hammerSoundPlayer;

        /// <summary>
        /// Pooled views come from cellModsFactory.GetHideViewAsync, with separate pools for Hammer
        /// and HammerSuper, so a view returned to one pool is reused only for the same modifier.
        /// </summary>
        private readonly ObjectPoolsContainer<IPlayableContentView, BingoModifiers> _objectPoolsContainer;

        public HammerAnimator(
            ICellModsViewFactory cellModsFactory,
            IFeatureModsSoundPlayerProvider modSoundPlayerProvider,
            IHammerViewsFactory hammerViewsFactory)
        {
            _hammerViewsFactory = hammerViewsFactory;
            // The player obtained for BingoModifiers.Hammer plays every sound in this class,
            // including the super fly sound.
            _hammerSoundPlayer = modSoundPlayerProvider.Provide(BingoModifiers.Hammer);

            _objectPoolsContainer = new ObjectPoolsContainer<IPlayableContentView, BingoModifiers>(cellModsFactory.GetHideViewAsync);
        }

        public void Dispose()
        {
            _objectPoolsContainer.Dispose();
        }

        public Task PlayMoveSuperItemToProgressBarAnimationAsync(
            Vector2D fromPoint,
            Vector2D toPoint,
            ContainerNode renderView,
            CancellationToken token)
        {
            // Same flight as the regular item, but it takes its view from the HammerSuper pool and
            // plays the super fly sound.
            return PlayMoveItemToProgressBarAnimationAsync(fromPoint, toPoint, renderView, BingoModifiers.HammerSuper, FlySuperSoundId, token);
        }

        public Task PlayMoveItemToProgressBarAnimationAsync(
            Vector2D fromPoint,
            Vector2D toPoint,
            ContainerNode renderView,
            CancellationToken token)
        {
            return PlayMoveItemToProgressBarAnimationAsync(fromPoint, toPoint, renderView, BingoModifiers.Hammer, FlySoundId, token);
        }

        /// <summary>
        /// Shared body of both public move methods: it borrows a view from the modifier's pool,
        /// flies it along the collect path inside renderView, and gives it back to the pool.
        /// </summary>
        private async Task PlayMoveItemToProgressBarAnimationAsync(
            Vector2D fromPoint,
            Vector2D toPoint,
            ContainerNode renderView,
            BingoModifiers mod,
            string soundId,
            CancellationToken token)
        {
            var pool = _objectPoolsContainer.GetViewsPool(mod);

            var viewResult = await pool.TakeOneAsync(token);
            // A cancelled take yields no view, so there is nothing to animate or return.
            if (viewResult.IsCancelled)
            {
                return;
            }

            var view = viewResult.Result;
            var moveParams = GetCollectItemMoveParams(fromPoint, toPoint, renderView);
            var action = new HammerItemCollectMoveAction(renderView, view, moveParams);

            _hammerSoundPlayer.PlaySound(soundId, false, false, true);

            // Runs on renderView's own frame pulse, so the flight advances with that node's
            // updates.
            await action.StartActionAsync(renderView.GetFramePulse(), token);
            // The view goes back to the pool on both paths, but the reached sound plays only when
            // the flight was not cancelled.
            if (token.IsCancellationRequested)
            {
                pool.Return(view);
                return;
            }

            pool.Return(view);

            _hammerSoundPlayer.PlaySound(ReachedSoundId, false, false, false);
        }

        /// <summary>
        /// Set flame progress bar to specific position (particles effects and DecreaseProgress)
        /// </summary>
        /// <param name="wonLevelIndex">level won before this round</param>
        public async Task PlayDragonFlameLadderIncreaseProgressAnimationAsync(
            int wonLevelIndex,
            IHammerDragonComponent dragon,
            IHammerLadderComponent ladder,
            IFramePulse framePulse,
            CancellationToken token)
        {
            // One duration drives both the ladder fill and the dragon progress drain, so the two
            // actions in the Parallel below finish together.
            float flameActionDurationMs = dragon.GetFlameActionDuration();

            // The ladder's increasing animation is started before the chain and stopped only after
            // it completes; a cancelled token returns before StopIncreasingAnimation.
            ladder.RunIncreasingAnimation();

            // The fill target is the ladder's placeholder for wonLevelIndex, the level won before
            // this round.
            AbstractAction increaseLadderAction = ladder.GetIncreaseLadderProgressAction(
                ladder.GetProgressLevelPositionPlaceholder(wonLevelIndex), flameActionDurationMs);
            AbstractAction decreaseProgressAction = dragon.GetProgressDecreasingAction(flameActionDurationMs);

            // Order: the flame runs first, then the rising sound starts, the ladder fills while
            // the dragon's progress drains, and the sound is stopped at the end.
            await new Sequence(
                dragon.GetRunFlameAction(),
                new FuncAction(() => _hammerSoundPlayer.PlaySound(BarIncreasingSoundId, false, false, false)),
                new Parallel(
                    increaseLadderAction,
                    decreaseProgressAction),
                new FuncAction(() => _hammerSoundPlayer.StopSound(BarIncreasingSoundId)))
                .StartActionAsync(framePulse, token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            ladder.StopIncreasingAnimation();
        }

        public async Task PlayLadderSpecialBoxRewardsAnimationAsync(
            int wonLevelIndex,
            IHammerLadderComponent ladder,
            ContainerNode toHolder,
            IFramePulse framePulse,
            CancellationToken token)
        {
            // Both the placeholder and the reward view are looked up by wonLevelIndex.
            ContainerNode boxAppearPlaceholder = ladder.GetBoxAppearPlaceholder(wonLevelIndex);
            IHammerExternalRewardsContainerView view = ladder.GetAdditionalRewardView(wonLevelIndex);

            // The view is moved out of the ladder into toHolder, and its local position is
            // converted from the placeholder's world position so it does not jump on screen when
            // it changes parent.
            view.RemoveFromParent();
            view.Content.TransformModel.Position = toHolder.CalculateWorldToLocal(
                boxAppearPlaceholder.TransformModel.WorldTransform.Position);
            toHolder.AddChild(view);

            // The box shows, starts flying, moves at constant speed to toHolder, hides, and is
            // destroyed by the last step of the chain.
            await new Sequence(
                    view.Show(),
                    view.Fly(),
                    new MoveFromToObjectAction(view.Content, boxAppearPlaceholder, toHolder)
                        .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                        .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                        .WithDuration(CalculateFlySpeedMs(boxAppearPlaceholder, toHolder)),
                    view.Hide(),
                    new FuncAction(() => view.RemoveFromParent(ComponentRemoveMode.Destroy)))
                .StartActionAsync(framePulse, token);
        }

        public async Task PlayProgressRewardsFlyAnimationAsync(
            long rewardAmount,
            int wonLevelIndex,
            bool isPromoLevelActive,
            HammerMinigameLadderLevelModel wonLevel,
            IHammerLadderComponent ladder,
            AbstractNode fromFlyHolder,
            ContainerNode toFlyHolder,
            CancellationToken token)
        {
            // Formatted once here and written to the ladder level only after the label has
            // finished counting.
            var rewardText = rewardAmount.ToCommaSeparatedString();
            
            // The label starts as "0" and is overwritten by the counting action in the chain
            // below.
            var viewResult = await _hammerViewsFactory.CreateSmallRewardViewAsync(isPromoLevelActive, "0", token);
            if (viewResult.IsCancelled)
            {
                return;
            }

            var view = viewResult.Result;
            toFlyHolder.AddChild(view);

            // EmptyAction keeps the Parallel below the same shape whether or not the level has
            // magic dust.
            AbstractAction popDustAction = EmptyAction.Instance;
            if (wonLevel.MagicDustAvailable)
            {
                // pop flyDust
                popDustAction = ladder.GetPopStartPlaceholderDustAction(wonLevelIndex);
            }

            // Shrinks the label to fit inside fromFlyHolder; it is never enlarged.
            view.Content.Scale(fromFlyHolder, StretchMode.Inside, StretchDirection.Decrease);

            // The maximum draw order keeps the flying label above the other children of
            // toFlyHolder.
            view.Content.DrawOrder = int.MaxValue;
            // The world position of the start node is converted into toFlyHolder's local space,
            // because the label is a child of toFlyHolder.
            view.Content.TransformModel.Position = toFlyHolder.CalculateWorldToLocal(fromFlyHolder.TransformModel.WorldTransform.Position);

            _hammerSoundPlayer.PlaySound(SmallRewardSoundId, false, false, false);

            // Show, dust pop and counting run together; then the ladder text is set, the fly
            // animation starts, and the label moves to toFlyHolder at constant speed and hides.
            // Counting needs wonLevel.CurrentRewards to have at least one entry.
            await new Sequence(
                    new Parallel(
                        view.Show(),
                        popDustAction,
                        new AnimateTextLabelLongValueAction(view.TextNode, wonLevel.CurrentRewards.First().Amount, rewardAmount,
                            RewardAmountAnimationDurationMs, MathHelper.LinearLongInterpolationDelegate)),
                    new FuncAction(() => ladder.SetLevelRewardText(wonLevelIndex, rewardText)),
                    new FuncAction(() => view.Fly()),
                    new MoveFromToObjectAction(view.Content, fromFlyHolder, toFlyHolder)
                        .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                        .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                        .WithDuration(CalculateFlySpeedMs(fromFlyHolder, toFlyHolder)),
                    view.Hide())
                .StartActionAsync(toFlyHolder.GetFramePulse(), token);

            // The label is removed from toFlyHolder and destroyed once the chain returns.
            toFlyHolder.RemoveChild(view, ComponentRemoveMode.Destroy);
        }

        public async Task PlayEggRewardAnimationAsync(
            int flamesCount,
            int wonLevelIndex,
            HammerMinigameLadderLevelModel wonLevel,
            HammerProgressBarModel progressModel,
            IHammerLadderComponent ladder,
            IHammerProgressBarComponent progressBar,
            IContentView renderView,
            CancellationToken token)
        {
            // Without magic dust on the won level, the method does nothing and returns at once.
            if (wonLevel.MagicDustAvailable)
            {
                // flyDustToProgress
                var viewResult = await _hammerViewsFactory.CreateProgressBarIncreasingAnimationViewAsync(token);

                if (viewResult.IsCancelled)
                {
                    return;
                }
                
                // The dust view is scaled to its placeholder, rotated toward the bar, and given a
                // top draw order before it flies.
                BB.Bingo.RoomModules.Hammer.MiniGame.Views.IProgressBarIncreaseAnimView progressBarIncreasingAnimView = viewResult.Result;
                AbstractNode dustAppearPlaceholder = ladder.GetDustAppearPlaceholder(wonLevelIndex);

                ControlNode flamesPlaceholder = progressBar.FlamesPlaceholder;
                Vector2D dustPoint = dustAppearPlaceholder.TransformModel.WorldTransform.Position;
                Vector2D barPoint = flamesPlaceholder.TransformModel.WorldTransform.Position;
                
                progressBarIncreasingAnimView.Content.Scale(dustAppearPlaceholder, StretchMode.Inside, StretchDirection.Decrease);
                dustAppearPlaceholder.TransformModel.CalculateWorldParams();
                
                // The radian result is converted to degrees and offset by 90 to set the view's
                // rotation.
                double angle = Vector2D.Angle(ref dustPoint, ref barPoint);
                progressBarIncreasingAnimView.Content.TransformModel.Angle = (float)(angle * 180.0 / Math.PI + 90);
                
                renderView.AddChild(progressBarIncreasingAnimView);

                progressBarIncreasingAnimView.Content.DrawOrder = int.MaxValue;

                // Taking the move duration from the flying animation keeps the movement and the
                // flight animation the same length.
                var duration = progressBarIncreasingAnimView.GetFlyingAction().DurationInMilliseconds;
                await new Sequence(
                    new Parallel(
                        ladder.GetHideDustAction(wonLevelIndex),
                        progressBarIncreasingAnimView.GetFlyingAction(),
                        new MoveFromToObjectAction(progressBarIncreasingAnimView.Content, dustAppearPlaceholder, flamesPlaceholder)
                            .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                            .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                            .WithDuration(duration)),
                    new Parallel(
                        progressBar.GetIncreaseProgressAction(
                            progressModel.ProgressBarValue,
                            Math.Min(((flamesCount + progressModel.ProgressBarValue)), progressModel.ProgressBarSize)),
                        progressBarIncreasingAnimView.GetHideAction()))
                    .StartActionAsync(renderView.Content.GetFramePulse(), token);

                // The dust view is destroyed after the chain returns.
                renderView.RemoveChild(progressBarIncreasingAnimView, ComponentRemoveMode.Destroy);
            }
        }

        /// <summary>
        /// The distance between the world positions is divided by the fly speed and truncated to
        /// whole milliseconds, so nodes at the same point give 0.
        /// </summary>
        private static int CalculateFlySpeedMs(AbstractNode from, AbstractNode to)
        {
            var distance = Vector2D.Distance(from.TransformModel.WorldTransform.Position, to.TransformModel.WorldTransform.Position);
            var duration = distance / FlySpeedPixelPerMs;
            return (int) duration;
        }

        /// <summary>
        /// Each endpoint appears twice in the path, and every point is mapped from world space into
        /// the container's local space before it goes to the move action.
        /// </summary>
        private static MovementParams GetCollectItemMoveParams(Vector2D fromPoint, Vector2D toPoint, AbstractNode container)
        {
            var path = new[] {fromPoint, fromPoint, toPoint, toPoint};
            for (int i = 0; i < path.Length; i++)
            {
                path[i] = container.TransformModel.InvertTransformVector(path[i]);
            }
            return new MovementParams
            {
                PathPoints = path,
                DurationMs = MoveItemDurationMs,
                Scale = true,
                ScaleCoeff = MoveItemScale
            };
        }
    }
}

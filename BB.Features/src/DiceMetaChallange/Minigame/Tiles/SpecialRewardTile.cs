/*
 * Shows a special box tile. When the pin lands, a box animates from the tile to a middle point,
 * plays there, and then travels to the rewards hole. OnShowAsync marks the tile red and places the
 * box icon over it through the rewards placeholder. OnPinSteppedAsync plays the sound first,
 * creates the animated box, then runs a single action sequence on the view's frame pulse.
 * Cancellation is checked after each await, and the hole's stop animation is started without being
 * awaited.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.DiceMetaChallange.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Animations;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Tiles
{
    internal class SpecialRewardTile : TileBase
    {
        private const string RegularRewardSoundId = "sound_mg_reward_mystery";

        private readonly IDiceMetaMiniGameView _metaMiniGameView;
        private readonly IDiceMetaViewsFactory _diceMetaViewsFactory;
        private readonly IDiceMetaSoundPlayer _diceMetaSoundPlayer;
        private readonly IRewardsAnimator _rewardsAnimator;

        public SpecialRewardTile(
            IDiceMetaMiniGameView metaMiniGameView,
            DiceTileModel tileModel,
            IDiceMetaViewsFactory diceMetaViewsFactory,
            IDiceMetaSoundPlayer diceMetaSoundPlayer,
            IRewardsAnimator rewardsAnimator) : base(tileModel)
        {
            _metaMiniGameView = metaMiniGameView;
            _diceMetaViewsFactory = diceMetaViewsFactory;
            _diceMetaSoundPlayer = diceMetaSoundPlayer;
            _rewardsAnimator = rewardsAnimator;
        }

        public override async Task OnShowAsync(CancellationToken cancellationToken)
        {
            var iconViewResult = await _diceMetaViewsFactory.CreateSpecialBoxIconAsync(cancellationToken);
            if (iconViewResult.IsCancelled)
            {
                return;
            }

            var iconView = iconViewResult.Result;
            // Once the factory has succeeded the icon exists, so a late cancellation disposes it
            // instead of dropping it.
            if (cancellationToken.IsCancellationRequested)
            {
                iconView.Dispose();
                return;
            }

            ControlNode tile = _metaMiniGameView.GetTile(TileModel.TileIndex);

            _metaMiniGameView.SetTileState(tile, TileViewMod.PrizeRed);

            Monosyne.Vector2D tileWorldPosition = tile.TransformModel.WorldTransform.Position;
            iconView.Content.TransformModel.Position = _metaMiniGameView.GetRewardsPlaceholder().CalculateWorldToLocal(tileWorldPosition);
            _metaMiniGameView.GetRewardsPlaceholder().AddChild(iconView);
        }

        public override async Task OnPinSteppedAsync(DiceMetaMinigameModel minigameModel, CancellationToken cancellationToken)
        {
            // The sound plays before any await, so it is heard even if the box creation is then
            // cancelled.
            _diceMetaSoundPlayer.PlaySound(RegularRewardSoundId);

            var viewResult = await _diceMetaViewsFactory.CreateSpecialBoxAnimAsync(cancellationToken);
            if (cancellationToken.IsCancellationRequested || viewResult.IsCancelled)
            {
                return;
            }

            var boxView = viewResult.Result;

            _metaMiniGameView.GetRewardsPlaceholder().AddChild(boxView);
            // This is the largest possible draw order value, so no sibling under the rewards
            // placeholder can have a higher one.
            boxView.Content.DrawOrder = int.MaxValue;

            var appearAction = boxView.GetAppearAction();
            // Moves from this tile to the middle node in a straight line over exactly the appear
            // action's duration, so the two parallel actions finish together.
            var moveToMiddleAction = new MoveFromToObjectAction(boxView.Content, _metaMiniGameView.GetTile(TileModel.TileIndex), GetMiddleNode()).WithInterpolateFunction(Monosyne.Vector2D.LinearInterpolationDelegate)
                .WithTimeFunction(Monosyne.Utils.Tweeners.Linear.LinearOnUnitIntervalDelegate)
                .WithDuration(appearAction.DurationInMilliseconds);

            // The start and end points are world positions captured now, before the sequence runs.
            // The middle node is fetched again rather than reused.
            var moveToHoleAction = new RewardToPointMoveAction(
                _metaMiniGameView.GetRewardsPlaceholder(),
                boxView.Content,
                GetMiddleNode().TransformModel.WorldTransform.Position,
                _metaMiniGameView.GetHolePlaceholder().TransformModel.WorldTransform.Position,
                0.2f);

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // The order matters. The box moves in while appearing, plays, is detached, and travels
            // to the hole. Then the hole plays, the hole's stop animation starts without blocking,
            // and only after that is the box disposed.
            await new Sequence(
                    new Parallel(moveToMiddleAction, appearAction),
                    boxView.GetPlayAction(),
                    new FuncAction(() =>
                    {
                        boxView.RemoveFromParent();
                    }),
                    moveToHoleAction,
                    new FuncAction(() =>
                    {
                        _metaMiniGameView.PlayRewardsHole();
                    }),
                    new FuncAction(() =>
                    {
                        // This task is not awaited, so the dispose step follows at once.
                        // AvoidUnobserved is applied to the unawaited task.
                        _rewardsAnimator.GetStopHoleAnimationAction().StartActionAsync(_metaMiniGameView.FramePulse, cancellationToken).AvoidUnobserved();
                    }),
                    new FuncAction(() =>
                    {
                        boxView.Dispose();
                    }))
                .StartActionAsync(_metaMiniGameView.FramePulse, cancellationToken);
        }

        /// <summary>
        /// Each call queries the view again. Both uses in OnPinSteppedAsync get the middle node
        /// this way.
        /// </summary>
        private AbstractNode GetMiddleNode()
        {
            return _metaMiniGameView.GetThrowFinalPoint(0, 1);
        }
    }
}

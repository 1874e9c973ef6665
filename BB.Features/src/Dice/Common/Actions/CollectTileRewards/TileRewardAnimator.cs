/*
 * Flies a reward view from a board tile to the meeple's rewards placeholder as one chained action,
 * driven by the minigame view's frame pulse and stopped by the token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Dice.Common.Views;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Actions.CollectTileRewards
{
    internal class TileRewardAnimator : ITileRewardAnimator
    {
        public Task AnimateFlyAsync(IMinigameView view, IAnimRewardView animRewardView, int currentTileIndex, CancellationToken token)
        {
            var rewardsPlaceholder = view.Meeple.RewardsPlaceholder;
            var tileContainer = view.Board.GetTile(currentTileIndex).Container;
            
            var content = animRewardView.Content;
            // Converts the tile's world position into the placeholder's local space, so the
            // content starts over the tile.
            content.TransformModel.Position = rewardsPlaceholder.CalculateWorldToLocal(tileContainer.TransformModel.WorldTransform.Position);
            
            var moveAction = animRewardView.GetMoveAction();
            // Uses the duration of the view's own move action, so the two run side by side in the
            // Parallel and end together.
            var moveFromObjectAction = new LinearMoveFromToObjectAction(content, tileContainer, rewardsPlaceholder, moveAction.DurationInMilliseconds);

            // The view is a child of the placeholder only between the attach step after appearing
            // and the detach step after landing.
            var action = new Sequence(
                animRewardView.GetAppearAction(),
                new FuncAction(() => rewardsPlaceholder.AddChild(animRewardView)),
                new Parallel(moveAction, moveFromObjectAction),
                animRewardView.GetLandAction(),
                new FuncAction(() => rewardsPlaceholder.RemoveChild(animRewardView, ComponentRemoveMode.Normal)));
            
            return action.StartActionAsync(view.FramePulse, token);
        }
    }
}

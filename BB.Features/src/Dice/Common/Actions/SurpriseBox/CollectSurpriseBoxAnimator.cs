/*
 * Plays the surprise-box reward animation over the board. The view is placed at the current tile,
 * attached to the meeple's rewards placeholder, and then sequenced through appear, move, land and
 * hide. At the end the view is removed and disposed.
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

namespace BB.Features.Dice.Common.Actions.SurpriseBox
{
    internal class CollectSurpriseBoxAnimator : ICollectSurpriseBoxAnimator
    {
        public Task AnimateFlyAsync(IMinigameView view, ISurpriseBoxAnimRewardView animRewardView, 
                          int currentTileIndex, bool isCreditsReward, CancellationToken token)
        {
            var boardPanel = view.Meeple.RewardsPlaceholder;
            var curTile = view.Board.GetTile(currentTileIndex);
            var curTileNode = curTile.Container;

            // The tile's world position is converted into the placeholder's local space, so the
            // view starts directly over the current tile.
            animRewardView.Content.TransformModel.Position = boardPanel.CalculateWorldToLocal(curTileNode.TransformModel.WorldTransform.Position);

            var moveAction = animRewardView.GetMoveAction();
            // The positional move borrows the view's own move duration, so both parallel branches
            // end at the same time.
            var moveLocationAction = new LinearMoveFromToObjectAction(animRewardView.Content, curTileNode, boardPanel, moveAction.DurationInMilliseconds);

            AbstractAction landAction = isCreditsReward ? animRewardView.GetCreditsLandAction() : animRewardView.GetLandAction();
            // The final removal uses Dispose mode, so the view must not be used after the sequence
            // ends.
            var placeSequence = new Sequence(new FuncAction(() => boardPanel.AddChild(animRewardView), true),
                animRewardView.GetAppearAction(), new Parallel(moveAction, moveLocationAction), 
                landAction,
                animRewardView.GetHideAction(), new FuncAction(() => boardPanel.RemoveChild(animRewardView, ComponentRemoveMode.Dispose), true));

            return placeSequence.StartActionAsync(view.FramePulse, token);
        }
    }
}

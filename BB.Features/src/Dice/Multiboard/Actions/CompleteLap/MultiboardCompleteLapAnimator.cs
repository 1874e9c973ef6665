/*
 * Plays the lap-complete animation as a single ordered action sequence. The fly item is placed at
 * the board's gate and attached under the reward fly placeholder, and it appears while the board
 * plays its complete animation. It then flies to the dashboard's laps slot and lands while the lap
 * counter changes. The progress bar fills, an end explosion plays, and the item is removed and
 * destroyed. The sequence runs on the minigame view's frame pulse, and the returned task follows
 * it under the given token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Multiboard.Views;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Multiboard.Actions.CompleteLap
{
    internal class MultiboardCompleteLapAnimator : IMultiboardCompleteLapAnimator
    {
        public Task AnimateAsync(IMultiboardMinigameView minigameView, IDiceAnimView animView, int currentLapIndex, int totalLaps,
            CancellationToken token)
        {
            // Explicit cast, so a board view that is not an IMultiboardBoardView throws
            // InvalidCastException before any animation starts.
            var board = (IMultiboardBoardView) minigameView.Board;
            var lapsPlaceholder = minigameView.Dashboard.LapsPlaceholder;
            var gatePlaceholder = board.GatePlaceholder;
            var flyItemPlaceholder = minigameView.RewardFlyPlaceholder;

            // The gate's world position is converted into the fly placeholder's local space, so
            // the item starts over the gate even though its parent is a different placeholder.
            var flyItemLocalPosition = flyItemPlaceholder.CalculateWorldToLocal(gatePlaceholder.TransformModel.WorldTransform.Position);
            animView.Content.TransformModel.Position = flyItemLocalPosition;

            var flyItemMoveAction = animView.GetMoveAction();
            // Reuses the fly item's own move duration, so both moves in the following Parallel end
            // on the same frame.
            var comboSlotMoveAction = new LinearMoveFromToObjectAction(animView.Content, gatePlaceholder,
                lapsPlaceholder, flyItemMoveAction.DurationInMilliseconds);

            var sequence = new Sequence(
                new FuncAction(() =>
                {
                    // The item is attached only when the sequence starts, after its position was
                    // set above.
                    flyItemPlaceholder.AddChild(animView);
                }, true),
                new Parallel(
                    animView.GetAppearAction(),
                    new FuncAction(() => { board.PlayCompleteAnimationAsync(); }, true)),
                new Parallel(
                    flyItemMoveAction,
                    comboSlotMoveAction
                ),
                new Parallel(
                    animView.GetLandAction(),
                    minigameView.Dashboard.GetChangeLapAction(),
                    new FuncAction(() => { minigameView.Dashboard.SetLapsProgress(currentLapIndex, totalLaps); }, true)
                ),
                minigameView.Dashboard.GetFillProgressAction(),
                minigameView.Dashboard.GetEndExplosionAction(),
                new FuncAction(() =>
                {
                    // The last step destroys the fly item's game object, which ends the ownership
                    // passed in by the lap handler.
                    flyItemPlaceholder.RemoveChild(animView, ComponentRemoveMode.DestroyGameObject);
                }, true)
            );

            return ActionUtils.StartActionAsync(sequence, minigameView.FramePulse, token);
        }
    }
}

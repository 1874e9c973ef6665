/*
 * Builds one animation sequence that shows the points meter highlight, attaches the booster view
 * to the fly placeholder and carries it from the current tile to the central placeholder, then on
 * to the points meter's booster slot, before removing it and clearing the highlight. Each leg
 * pairs the view's own move or fly action with a linear move between two nodes, so its motion
 * plays during the travel.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Views;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Actions.DoubleDice
{
    /// <summary>
    /// Moves the booster view from the current tile to the board centre, then into the points
    /// meter's booster slot.
    /// </summary>
    internal class DoubleDiceRewardAnimator : IDoubleDiceRewardAnimator
    {
        private readonly IDiceMinigameDataFacade _dataFacade;

        public DoubleDiceRewardAnimator(IDiceMinigameDataFacade dataFacade)
        {
            _dataFacade = dataFacade;
        }

        public Task AnimateFlyAsync(IFlyAnimRewardView animView, IMinigameView view, CancellationToken token)
        {
            ContainerNode rewardFlyContainer = view.RewardFlyPlaceholder;
            ContainerNode animRewardViewContainer = view.CentralPlaceholder;
            
            // The tile index is read from the data facade at call time, so the start point is the
            // tile current when the animation is built.
            var tile = view.Board.GetTile(_dataFacade.CurrentTileIndex);
            ContainerNode tileContainer = tile.Container;

            AbstractNode boosterCellBounds = view.PointsMeter.BoosterPlaceholder;
            
            // Each duration is reused for the paired linear move below, so both actions of a leg
            // run for the same time.
            var moveAction = animView.GetMoveAction();
            var flyAction = animView.GetFlyAction();
            
            // Runs once the view reaches the booster slot: the meter's collect effect and the
            // view's hide play together.
            var boosterCollectActions = new Parallel(
                view.PointsMeter.GetBoosterCollectedAction(), 
                animView.GetHideAction());

            // The meter highlight and the view's parent are set and reset inside the sequence, so
            // cancelling midway can leave the view attached and the highlight on.
            var action = new Sequence(
                new FuncAction(view.ShowPointMeterHighlight),
                new FuncAction(() => rewardFlyContainer.AddChild(animView)),
                animView.GetAppearAction(),
                new Parallel(
                    moveAction,
                    new LinearMoveFromToObjectAction(animView.Content, tileContainer, animRewardViewContainer, moveAction.DurationInMilliseconds)),
                animView.GetLandAction(),
                new Parallel(
                    flyAction, 
                    new LinearMoveFromToObjectAction(animView.Content, animRewardViewContainer, boosterCellBounds, flyAction.DurationInMilliseconds)), 
                boosterCollectActions,
                new FuncAction(() => rewardFlyContainer.RemoveChild(animView)),
                new FuncAction(view.HidePointMeterHighlight));
            
            // The sequence runs on the minigame view's frame pulse, and the token is passed along
            // with it.
            return action.StartActionAsync(view.FramePulse, token);
        }
    }
}

/*
 * Animates collecting dice points. A reward view is added to the minigame's fly layer, carried
 * from the current board tile to the meeple and then to the points meter, and removed once the
 * meter, progress bar and sound have reacted. The class only builds the action tree; running it is
 * left to the caller. The roll-change flag is passed to the progress bar animator so that the bar
 * and the meter highlight follow the same condition.
 */
using BB.Assets;
using BB.Features.Dice.Common.Animators;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using LinearMoveFromToObjectAction = BB.Features.Dice.Common.Animators.LinearMoveFromToObjectAction;

namespace BB.Features.Dice.Common.Actions.CollectDicePoints
{
    internal class CollectDicePointsAnimator : ICollectDicePointsAnimator
    {
        /// <summary>
        /// Shared by every sequence this instance builds; it supplies the progress bar part of the
        /// final parallel step.
        /// </summary>
        private readonly IProgressBarAnimator _progressBarAnimator;

        public CollectDicePointsAnimator(IProgressBarAnimator progressBarAnimator)
        {
            this._progressBarAnimator = progressBarAnimator;
        }

        /// <summary>
        /// Builds one sequence: the reward appears, moves from the current tile to the meeple,
        /// lands, then flies to the points meter, where the meter, progress bar and sound react
        /// together before the view is removed.
        /// </summary>
        public AbstractAction GetCollectDicePointsAction(IFlyAnimRewardView rewardEffectView, IMinigameView minigameView, IDiceMinigameDataFacade dataFacade, CollectPointsStepActionModel actionModel, bool withHighlight)
        {
            var rewardFlyContainer = minigameView.RewardFlyPlaceholder;
            var meepleRewardsPlaceholder = minigameView.Meeple.RewardsPlaceholder;
            // The tile index is read when the action is built, not when it runs, so the start
            // point is fixed even if the current tile changes before playback.
            var pickupTileCircle = minigameView.Board.GetTile(dataFacade.CurrentTileIndex).Container;
            var targetPointsMeterPlaceholder = minigameView.PointsMeter.PointsPlaceholder;
            // Each of these actions is created once so that its DurationInMilliseconds also sets
            // the paired linear move, keeping the view's own animation and its travel the same
            // length.
            var moveAnim = rewardEffectView.GetMoveAction();
            var flyAnim = rewardEffectView.GetFlyAction();
            // A roll count change of zero skips both the meter highlight and the roll part of the
            // progress bar animation.
            var rollsCountChanged = actionModel.CollectedRolls != 0;

            // The view is added before it appears and removed only after the hide action ends. The
            // highlight is shown and hidden under the same condition, so it is never left on. For
            // example, with CollectedRolls = 0, neither highlight step runs and the progress bar
            // receives false.
            return new Sequence
            (
                new FuncAction(() => rewardFlyContainer.AddChild(rewardEffectView)),
                rewardEffectView.GetAppearAction(),
                new Parallel
                (
                    moveAnim,
                    new LinearMoveFromToObjectAction(rewardEffectView.Content, pickupTileCircle, meepleRewardsPlaceholder, moveAnim.DurationInMilliseconds)
                ),
                rewardEffectView.GetLandAction(),
                new Parallel
                (
                    flyAnim,
                    new LinearMoveFromToObjectAction(rewardEffectView.Content, meepleRewardsPlaceholder, targetPointsMeterPlaceholder, flyAnim.DurationInMilliseconds)
                ),
                new ConditionalFuncAction(minigameView.ShowPointMeterHighlight, () => rollsCountChanged && withHighlight),
                new Parallel
                (
                    minigameView.PointsMeter.GetPointsCollectedAction(),
                    rewardEffectView.GetHideAction(),
                    this._progressBarAnimator.GetProgressBarAction(minigameView, actionModel, rollsCountChanged),
                    new FuncAction(minigameView.SoundPlayer.PlayPointMeterIncreaseSound)
                ),
                new FuncAction(() => rewardFlyContainer.RemoveChild(rewardEffectView)),
                new ConditionalFuncAction(minigameView.HidePointMeterHighlight, () => rollsCountChanged && withHighlight)
            );
        }
    }
}

/*
 * Builds the Monosyne action trees for side-mission visuals: a progress update and a completion
 * sequence. Both read their timing from the minigame UI config or from actions supplied by the
 * views. The progress action is only returned, so the caller starts it. The completion sequence is
 * started here on the minigame's frame pulse, and its task ends when the sequence ends or the
 * token cancels.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Components;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Utils;

namespace BB.Features.Dice.Common.Actions.SideMission
{
    internal class SideMissionAnimator : ISideMissionAnimator
    {
        private readonly IDiceMinigameDataFacade _context;

        public SideMissionAnimator(IDiceMinigameDataFacade context)
        {
            _context = context;
        }
        
        /// <summary>
        /// All three parts run in parallel: an optional indicator animation, the progress bar
        /// change, and the label counting with linear integer interpolation. The bar change and the
        /// label both use SideMissionUpdateDurationMs. For example, with previousValue 3 and
        /// newValue 5, the label steps from 3 to 5 over that duration.
        /// </summary>
        public Monosyne.Actions.AbstractAction GetUpdateProgressAction(IMinigameView minigameView, ISideMissionComponent sideMissionView, 
                                                          int previousValue, int newValue, bool shouldShowUpdateAnimation)
        {
            // When no indicator is wanted, a zero-duration empty action takes its slot, so the
            // parallel keeps the same three branches.
            var indicateAction = shouldShowUpdateAnimation
                ? sideMissionView.GetIndicateProgressAction()
                : new EmptyIntervalAction(0f);
          
            return new Parallel(
                indicateAction,
                sideMissionView.GetChangeProgressAction(newValue, _context.UiConfig.SideMissionUpdateDurationMs),
                new AnimateTextLabelIntValueAction(sideMissionView.ProgressBarText, 
                    previousValue, newValue, 
                    _context.UiConfig.SideMissionUpdateDurationMs, MathHelper.LinearIntInterpolationDelegate));
        }

        public Task AnimateCompleteAsync(IMinigameView minigameView, ISideMissionComponent sideMissionView, 
                                     ISideMissionFlyRewardView rewardFlyView, RewardType rewardType, CancellationToken token)
        {
            // Credits rewards use the credits-specific collect and fly actions; every other reward
            // type uses the generic ones.
            var collectRewardAction = rewardType == RewardType.Credits
                ? rewardFlyView.GetCollectCreditsAction()
                : rewardFlyView.GetCollectAction();
            
            var flyAction = rewardType == RewardType.Credits
                ? rewardFlyView.GetCreditsFlyAction()
                : rewardFlyView.GetFlyAction();
            
            var deactivateAction = sideMissionView.GetCompleteAction();

            // The order matters. The fly view is attached to the collect placeholder and then
            // moved to the component's start-fly point in its own coordinates. Next, the rewards
            // are hidden and the fly-and-collect runs alongside the component's completion
            // animation. After that the component hides and resets, and finally the fly view is
            // detached. It is detached without being disposed, since the caller owns its disposal.
            var placeSequence = new Sequence(
                new FuncAction(() => minigameView.CollectSideMissionRewardsPlaceholder.AddChild(rewardFlyView), true),
                new FuncAction(() => rewardFlyView.Content.TransformModel.Position =
                    sideMissionView.StartFlyPlaceholder.CalculateRelativePosition(rewardFlyView.Content), true),
                new Sequence(
                    new Parallel(
                        new Sequence(new FuncAction(sideMissionView.HideRewards, true), flyAction, collectRewardAction),
                        deactivateAction
                    ),
                    sideMissionView.GetHideAction(),
                    new FuncAction(sideMissionView.Reset, true)
                ),
                new FuncAction(() => minigameView.CollectSideMissionRewardsPlaceholder.RemoveChild(rewardFlyView), true)
            );

            return placeSequence.StartActionAsync(minigameView.FramePulse, token);
        }
    }
}

/*
 * Drives the top panel of the pick game: progress bar, round counter, jackpot slot and round
 * rewards. Show methods record in a shared hide-state field which panel is up, so a later hide
 * action switches to the matching hide state. Increase actions animate the bar toward a capped
 * value. All actions are returned as sequences or parallels for a caller to run.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.PickCrab.Game.Resources.Components
{
    internal class PickCrabGameProgressComponent : IPickCrabGameProgressComponent
    {
        private readonly IControlComponentHolder _topPanelStates;
        private readonly IControlComponentHolder _progressStates;
        private readonly ProgressBarNode _progressBar;
        private readonly AbstractNode _rewardFlyTargetNode;
        private readonly AbstractTextRendererNode _roundTextNode;
        private readonly IJackpotSlotComponent _jackpotSlotComponent;

        /// <summary>
        /// Name of the state that hides whatever is currently shown; empty means nothing needs
        /// hiding.
        /// </summary>
        private string _hideState = string.Empty;

        public PickCrabGameProgressComponent(AbstractNode rootNode)
        {
            _topPanelStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("top_panel_states");
            _progressStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("progress_container");
            _progressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("progress");
            _rewardFlyTargetNode = rootNode.FindByIdAndVerify<ContainerNode>("progression_target");
            _roundTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_round");
            _jackpotSlotComponent = new JackpotSlotComponent(rootNode);

            RoundRewardsComponent = new RewardsComponent(rootNode.FindByIdAndVerify<AbstractNode>("round_reward"));
        }

        public IRewardsComponent RoundRewardsComponent { get; }

        public Vector2D RewardFlyTarget => _rewardFlyTargetNode.TransformModel.WorldTransform.Position;

        public Task ShowProgressAsync(CancellationToken token) {
            // The hide state is recorded before the transition starts, so a hide built meanwhile
            // already targets the progress panel.
            _hideState = "hide_progress";
            return _topPanelStates.ToStateAsync("show_progress");
        }

        public AbstractAction GetShowJackpotSlotAction(int maxPrize, int factPrize) {
            // Slot digits are set first so they are in place as the jackpot state plays. The hide
            // state is recorded only after that state finishes.
            var setupAction = new FuncAction(() => _jackpotSlotComponent.SetupSlotPanel(maxPrize, factPrize), true);
            var stateAction = _topPanelStates.GetActionToChangeStateAndWait("show_jackpot");
            var clearAction = new FuncAction(() => _hideState = "hide_jackpot", true);
            return new Sequence(setupAction, stateAction, clearAction);
        }

        public AbstractAction GetHideAction() {
            // The hide state is read when the action is built, not when it runs.
            if (string.IsNullOrEmpty(_hideState)) {
                return EmptyAction.Instance;
            }
            return new Sequence(
                _topPanelStates.GetActionToChangeStateAndWait(_hideState),
                new FuncAction(() => _hideState = string.Empty, true)
            );
        }

        public void Setup(ProgressPass progressPass)
        {
            _progressBar.Numeric.SetValues(0f, progressPass.Progress.RoundValue, progressPass.Progress.RoundGoal);
            // Shows the round as RoundNumber/LastNumber; round 3 of 10 reads 3/10.
            _roundTextNode.SetText($"{progressPass.Progress.RoundNumber}/{progressPass.LastNumber}");
        }

        public AbstractAction GetIncreaseProgressAction(int amount) {
            float duration = _progressStates.FindStateDuration("anim");

            AbstractAction stateAction = _progressStates.GetActionToChangeStateAndWait("anim");
            // The target uses the bar value at build time, capped at the bar maximum: value 8, max
            // 10 and amount 5 give 10. Two actions built before either runs start from the same
            // value.
            float targetValue = _progressBar.Numeric.Value + amount;
            targetValue = targetValue < _progressBar.Numeric.Max ? targetValue : _progressBar.Numeric.Max;
            AbstractAction incAction = new AnimateProgressBarValueAction(
                _progressBar, targetValue, duration, MathHelper.LinearFloatInterpolationDelegate
            );

            return new Parallel(stateAction, incAction);
        }
    }
}

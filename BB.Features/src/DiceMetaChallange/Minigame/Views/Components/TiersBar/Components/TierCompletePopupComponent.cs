/*
 * Drives the tier-complete popup, whose text fields, state holders and rewards container are all
 * looked up by id. It runs in two calls. ShowCreditsAnimationAsync counts the first reward's
 * amount up from zero, fills the old and new tier numbers and the old plate, and moves the popup
 * to "show". ShowCompleteAnimationAsync fills the new plate, starts the spin, moves to "show2" and
 * waits for the close button. A close click resets the popup to "default" and releases that wait
 * through a private event.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.DiceMetaChallange.Infrastructure.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using BB.Features.Common.Extension;
using Monosyne.Actions;

namespace BB.Features.DiceMetaChallange.Minigame.Views.Components.TiersBar.Components
{
    public class TierCompletePopupComponent : ITierCompletePopupComponent
    {
        private const string TextFieldId = "value_tf";
        private const string TopLabelId = "top_label";

        /// <summary>
        /// The component root itself, holding the popup's main states.
        /// </summary>
        private readonly IControlComponentHolder _animStates;
        /// <summary>
        /// Read only for the durations of its "intro" and "count" states, which time the counter.
        /// </summary>
        private readonly IControlComponentHolder _durationStates;
        private readonly IControlComponentHolder _topLabelStates;

        private readonly AbstractTextRendererNode _rewardAmountText;
        private readonly AbstractTextRendererNode _oldTierText;
        private readonly AbstractTextRendererNode _oldMaxTierText;
        private readonly AbstractTextRendererNode _currentMaxTierText;
        private readonly AbstractTextRendererNode _currentTierText;
        private readonly AbstractTextRendererNode _topLabelText;
        private readonly IControlComponentHolder _spinAnimNode;

        private readonly ControlNode _currentMaxTierStateHolder;
        private readonly ControlNode _oldMaxTierStateHolder;

        /// <summary>
        /// Raised when the reward counter starts, after the "intro" delay. The empty default
        /// delegate makes invoking it safe with no subscribers.
        /// </summary>
        public event Action RewardAmountIncreaseStarted = delegate { };

        public TierCompletePopupComponent(ControlNode componentRootNode)
        {
            _animStates = componentRootNode;
            _durationStates = componentRootNode.FindById<IControlComponentHolder>("count_duration");
            _topLabelStates = componentRootNode.FindById<IControlComponentHolder>(TopLabelId);
            _spinAnimNode = componentRootNode.FindById<IControlComponentHolder>("looch_states");
            var topLabelContainerNode = componentRootNode.FindById<ContainerNode>(TopLabelId);
            // Every text field shares the id value_tf, so each is found inside its own container
            // rather than from the root.
            _topLabelText = topLabelContainerNode.FindById<AbstractTextRendererNode>(TextFieldId);
            var rewardContainerNode = componentRootNode.FindById<ContainerNode>("round_value_reward");
            _rewardAmountText = rewardContainerNode.FindById<AbstractTextRendererNode>(TextFieldId);

            var oldTierContainerNode = componentRootNode.FindById<ContainerNode>("old_tier_cont");
            var oldTierContainerTierNode = oldTierContainerNode.FindById<ContainerNode>("old_tier");
            _oldTierText = oldTierContainerTierNode.FindById<AbstractTextRendererNode>(TextFieldId);
            var oldTierContainerMaxNode = oldTierContainerNode.FindById<ContainerNode>("max_tier");
            _oldMaxTierText = oldTierContainerMaxNode.FindById<AbstractTextRendererNode>(TextFieldId);

            var currentTierContainerNode = componentRootNode.FindById<ContainerNode>("current_tier_cont");
            var currentTierContainerTierNode = currentTierContainerNode.FindById<ContainerNode>("current_tier");
            _currentTierText = currentTierContainerTierNode.FindById<AbstractTextRendererNode>(TextFieldId);
            var currentTierContainerMaxNode = currentTierContainerNode.FindById<ContainerNode>("max_tier");
            _currentMaxTierText = currentTierContainerMaxNode.FindById<AbstractTextRendererNode>(TextFieldId);

            componentRootNode.FindById<ButtonNode>("close_btn").Clicked += OnCloseClicked;

            // Both tier containers have a value_states node, so each is looked up in its own
            // container.
            _oldMaxTierStateHolder = oldTierContainerNode.FindById<ControlNode>("value_states");
            _currentMaxTierStateHolder = currentTierContainerNode.FindById<ControlNode>("value_states");

            RewardsComponent = componentRootNode.FindAndWrapWithRewardsComponent("rewards_cont");
        }

        public IRewardsComponent RewardsComponent { get; }

        /// <summary>
        /// The counting sequence is started on framePulse without being awaited; the returned task
        /// is only the "show" state transition. rewards.First() throws if the current model has no
        /// rewards.
        /// </summary>
        public Task ShowCreditsAnimationAsync(
            TiersProgressModel currentTiersProgressModel,
            TiersProgressModel nextTiersProgressModel,
            IFramePulse framePulse)
        {
            var rewards = currentTiersProgressModel.Rewards;

            var delayAction = new EmptyIntervalAction(_durationStates.FindStateDuration("intro"));
            // Example: an Amount of 250, cast to int, counts the label from 0 to 250, linearly
            // over the "count" state's duration.
            var animateValueAction = new AnimateTextLabelIntValueAction(
                _rewardAmountText,
                0,
                (int) rewards.First().Amount,
                _durationStates.FindStateDuration("count"),
                MathHelper.LinearIntInterpolationDelegate);

            var animationGroup = new SequenceInterval(delayAction,
                new FuncIntervalAction(() => RewardAmountIncreaseStarted()), animateValueAction);

            animationGroup.StartAction(framePulse);

            // When the tier number does not change, the top label goes to "final_round" and shows
            // the current tier.
            if (currentTiersProgressModel.CurrentTierNumber == nextTiersProgressModel.CurrentTierNumber)
            {
                _topLabelStates.ToState("final_round");
                _topLabelText.SetText($"{currentTiersProgressModel.CurrentTierNumber}");
            }

            _oldTierText.SetText($"{currentTiersProgressModel.CurrentTierNumber}");
            _currentTierText.SetText($"{nextTiersProgressModel.CurrentTierNumber}");

            // Only the old plate is filled here; the current plate is filled in
            // ShowCompleteAnimationAsync.
            UpdatePlate(
                currentTiersProgressModel.CurrentTierNumber,
                currentTiersProgressModel.MaxTierNumber,
                _oldMaxTierText,
                _oldMaxTierStateHolder);

            return _animStates.ToStateAsync("show");
        }

        /// <summary>
        /// Meant to follow ShowCreditsAnimationAsync. Completes when the close button is clicked or
        /// stopToken is cancelled. A cancellation during the wait is swallowed, so the caller sees
        /// normal completion.
        /// </summary>
        public async Task ShowCompleteAnimationAsync(TiersProgressModel nextTiersProgressModel, CancellationToken stopToken)
        {
            UpdatePlate(
                nextTiersProgressModel.CurrentTierNumber,
                nextTiersProgressModel.MaxTierNumber,
                _currentMaxTierText,
                _currentMaxTierStateHolder);

            _spinAnimNode.ToState("anim1");
            
            await _animStates.ToStateAsync("show2");

            if (stopToken.IsCancellationRequested)
                return;

            try
            {
                await TaskUtils.FromEvent(e => CloseClicked += e, e => CloseClicked -= e, stopToken);
            }
            catch (TaskCanceledException) { }
        }

        /// <summary>
        /// Used only to release the wait in ShowCompleteAnimationAsync. Its empty default delegate
        /// lets OnCloseClicked raise it without a null check.
        /// </summary>
        private event Action CloseClicked = delegate { };

        /// <summary>
        /// Resets the plate to "default", shows the max tier capped at 5, and hides the plate when
        /// the current tier is above 5. Example: tier 3 of max 8 shows "5", tier 6 of max 8 hides
        /// the plate, and tier 5 stays visible.
        /// </summary>
        private static void UpdatePlate(
            int currentTierNumber,
            int maxTierNumber,
            AbstractTextRendererNode maxTierText,
            ControlNode maxTierStateHolder)
        {
            maxTierStateHolder.ToState("default");

            var maxTierNumberClamped = Math.Min(maxTierNumber, 5);
            maxTierText.SetText($"{maxTierNumberClamped}");

            if (currentTierNumber > 5)
            {
                maxTierStateHolder.ToState("hide");
            }
        }

        private void OnCloseClicked()
        {
            // The popup is returned to "default" before waiters on CloseClicked are released.
            _animStates.ToState("default");

            CloseClicked();
        }
    }
}

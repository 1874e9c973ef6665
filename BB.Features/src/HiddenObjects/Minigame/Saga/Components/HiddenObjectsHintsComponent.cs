/*
 * Drives the hints widget: shows the hint balance as text, switches the active-state visual
 * between "hide", "show_cap" and "show" based on the balance and a lower threshold, and forwards
 * hint button clicks through Clicked. The balance can be set at once or animated, and both paths
 * end in SetupHints so the visual state matches the stored balance. Two tooltip components are
 * built from nodes found under the same root.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Views.Components;
using BB.UI;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using BB.MonosyneExt.Utils;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt;
using NodeExtensions = BB.MonosyneExt.NodeExtensions;
using TypeExtensions = BB.MonosyneExt.TypeExtensions;

namespace BB.Features.HiddenObjects.Minigame.Saga.Components
{
    class HiddenObjectsHintsComponent : IHiddenObjectsHintsComponent
    {
        /// <summary>
        /// Starts with an empty handler so raising the event needs no null check.
        /// </summary>
        public event Action Clicked = () => { };

        private readonly IControlComponentHolder _hintStates;
        private readonly IControlComponentHolder _hintActiveStates;
        private readonly AbstractTextRendererNode _hintsTextNode;

        /// <summary>
        /// Both the balance and the threshold feed SetupHints, so changing either one recomputes
        /// the visual state.
        /// </summary>
        private int _balance;
        private int _balanceBottomThreshold;

        public HiddenObjectsHintsComponent(AbstractNode rootNode, InputManager inputManager)
        {
            _hintStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("hint_container");
            _hintActiveStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("hint_active");
            _hintsTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_hints");

            TeaserTooltipComponent = new TooltipComponent(inputManager,
                rootNode.FindByIdAndVerify<ContainerNode>("hint_tooltip"),
                rootNode.FindByIdAndVerify<IControlComponentHolder>("hint_tooltip"));

            FreeHintsTooltipComponent = new TooltipComponent(inputManager,
                rootNode.FindByIdAndVerify<ContainerNode>("free_hint_tooltip"),
                rootNode.FindByIdAndVerify<IControlComponentHolder>("free_hint_tooltip"));

            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_hint").Clicked += () =>
            {
                Clicked();
            };
        }

        public ITooltipComponent TeaserTooltipComponent { get; }
        public ITooltipComponent FreeHintsTooltipComponent { get; }
        public IFramePulse FramePulse => _hintStates.FramePulse;

        public void SetBalance(int balance)
        {
            _balance = balance;
            _hintsTextNode.SetText(TypeExtensions.ToCommaSeparatedString(_balance));

            SetupHints();
        }

        public Task UpdateBalanceAsync(int oldValue, int newValue, CancellationToken token)
        {
            // The balance is stored at once, but the state refresh waits until the animation
            // sequence ends through FuncAction(SetupHints).
            _balance = newValue;

            // The counter animation borrows the duration of the "increase" state so the number and
            // the state change end together, e.g. going from 5 to 8 counts through the values in
            // "#,0" format; "increase_anim" plays afterwards, then the hints state is
            // re-evaluated.
            var animateState = _hintStates.ChangeStateAndWait("increase");
            var graphicChangedAction = new Parallel(
                animateState,
                new AnimateTextLabelIntValueAction(_hintsTextNode, oldValue, newValue, animateState.DurationInMilliseconds,
                    MathHelper.LinearIntInterpolationDelegate, format: "#,0"));
            var action = new Sequence(graphicChangedAction, _hintStates.ChangeStateAndWait("increase_anim"), new FuncAction(SetupHints));
            return ActionUtils.StartActionAsync(action, FramePulse, token);
        }

        public void SetBalanceBottomThreshold(int balanceBottomThreshold)
        {
            _balanceBottomThreshold = balanceBottomThreshold;
            SetupHints();
        }

        public void Dispose()
        {
            TeaserTooltipComponent.Dispose();
        }

        private void SetupHints()
        {
            // A balance of zero hides the hints, a balance below the threshold uses "show_cap",
            // and anything else uses "show"; with a threshold of 3, balance 0 gives "hide", 2
            // gives "show_cap" and 3 gives "show".
            _hintActiveStates.ToState(_balance == 0 ? "hide" : _balance < _balanceBottomThreshold ? "show_cap" : "show");
        }
    }
}

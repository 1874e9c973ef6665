/*
 * Drives the main part of the regular header: the progress bar and its number label, the header
 * show and hide states, the menu set look, and the change from the kitchen header back to the main
 * one. Every node is looked up once by id in the constructor. Animated progress runs the bar
 * animation and the label count in parallel on the root's frame pulse. The duration comes from the
 * bar, based on its current value and the target value.
 */
using BB.Features.Chef.Popup.Main.Headers.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.Headers.Regular.Main
{
    internal class ChefRegularHeaderMainComponent : IChefRegularHeaderMainComponent
    {
        private readonly ContainerNode _root;
        private readonly AbstractTextRendererNode _percentTextNode;
        private readonly IChefProgressBarComponent _progressBarComponent;
        private readonly IControlComponentHolder _mainPageHeaderStates;
        private readonly IControlComponentHolder _progressAnimationStates;
        private readonly IControlComponentHolder _setStatesHolder;
        private readonly ContainerNode _containerNode;
        private readonly IControlComponentHolder _headerStates;
        private readonly IControlComponentHolder _kitchenStates;

        public ChefRegularHeaderMainComponent(ContainerNode root, Func<ContainerNode, string, IChefProgressBarComponent> chefProgressBarComponentFactory)
        {
            _root = root;
            _progressBarComponent = chefProgressBarComponentFactory(_root, "menu_progress");
            _percentTextNode = _root.FindById<AbstractTextRendererNode>("tf_progress");
            _mainPageHeaderStates = _root.FindById<IControlComponentHolder>("header");
            _progressAnimationStates = _root.FindById<IControlComponentHolder>("progress_animation_fx");
            // The same "header" id gives both the state holder used for show and hide and the
            // container exposed as Content.
            _containerNode = _root.FindById<ContainerNode>("header");
            _setStatesHolder = root.FindByIdAndVerify<IControlComponentHolder>("set_state");
            _headerStates = root.FindByIdAndVerify<IControlComponentHolder>("header_states");
            _kitchenStates = root.FindByIdAndVerify<IControlComponentHolder>("kitchen_header");
        }

        public ContainerNode Content => _containerNode;

        public Task SetProgressAnimatedAsync(int endValue)
        {
            // The bar computes the duration from where it is now to the target, so a longer
            // distance can give a longer animation.
            var duration = _progressBarComponent.GetAnimationDurationMs(_progressBarComponent.CurrentValue, endValue);
            return SetProgressAnimatedAsync(endValue, duration);
        }

        public void SetProgressImmediately(int value)
        {
            _progressBarComponent.SetProgressImmediately(value);
            // The label shows the bare integer, for example 75 for a value of 75.
            _percentTextNode.SetText(value.ToString());
        }

        public void Show()
        {
            ToMainState();
            // The transition is started but not awaited, so Show returns at once, while ShowAsync
            // lets callers wait for the "start" transition.
            _mainPageHeaderStates.ToStateAsync("default");
        }

        public Task ShowAsync()
        {
            ToMainState();
            return _mainPageHeaderStates.ToStateAsync("start");
        }

        public Task HideAsync()
        {
            return _mainPageHeaderStates.ToStateAsync("hide");
        }

        public void SetupView(int setOrderId)
        {
            // For example, set order id 3 selects the state "set_3".
            _setStatesHolder.ToState($"set_{setOrderId}");
        }

        public async Task HideKitchenAndShowMainAsync()
        {
            // The kitchen part finishes hiding before the main part starts to show.
            await _kitchenStates.ToStateAsync("hide");
            await ShowAsync();
        }

        private Task SetProgressAnimatedAsync(int endValue, int duration, CancellationToken token = default(CancellationToken))
        {
            // The start value is read before the animation, so the label counts from the bar's
            // current value, for example from 40 up to 75, over the same duration as the bar.
            var startValue = _progressBarComponent.CurrentValue;
            // Switches the effect holder to its animated state; this method never switches it
            // back.
            _progressAnimationStates.ToState("in_progress_animated");

            var progressBarAnimationAction = _progressBarComponent.GetProgressAnimatedActionWithCustomDuration(endValue, duration);
            var percentsAnimationAction = new AnimateTextLabelIntValueAction(_percentTextNode, startValue, endValue, duration, MathHelper.LinearIntInterpolationDelegate);
            var animationAction = new Parallel(progressBarAnimationAction, percentsAnimationAction);

            // The default token means no cancellation comes from the public overload.
            return animationAction.StartActionAsync(_root.GetFramePulse(), token);
        }

        private void ToMainState()
        {
            // Both Show and ShowAsync call this before changing the header state, so the main
            // layout is active first.
            _headerStates.ToState("main");
        }
    }
}

/*
 * Mobile Hammer round bar that keeps two layouts of the same bar: a collapsed container and a
 * normal one, each with its own mode state holder. The indicator rack spans both containers, while
 * the progress rack is bound only to the normal one. After ToProgressModeAsync completes,
 * ProgressActivated stays set and picks the show and hide states used when collapsing. Collapse
 * and uncollapse flip the Collapsed flag first and then run their animations with the rack button
 * disabled. The button click itself only raises Pressed. While collapsed, progress animations are
 * skipped or replaced by a direct value set.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Views;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Hammer.RoundBar
{
    public class HammerRoundBarViewMobile : UiControl, IHammerRoundBarViewMobile, IPromoTimerViewContainer
    {
        private const string ModesNodeId = "modes";
        private const string MobileModesNodeId = "modes_collapsed";

        private const string IndicatorsStateId = "mode1";
        private const string IndicatorsHideStateId = "hide1";
        private const string IndicatorsShowStateId = "show1";

        private const string ProgressStateId = "mode2";
        private const string ProgressHideStateId = "hide2";
        private const string ProgressShowStateId = "show2";

        private const string ToProgressTransitionStateId = "transition";

        private const string CollapsButtonNodeId = "btn";

        private const string ProgressCompletedState = "mode2_win";
        private const string ProgressHitState = "mode2_hit";
        private const string ProgressDefaultState = "mode2";

        private const string CollapseStateId = "wrap";
        private const string UncollapseStateId = "unwrap";
        private const string TargetAnimStateId = "anim";

        private const string TargetNodeId = "target_ph";

        private readonly IControlComponentHolder _collapsedbarModesComponentHolder;
        private readonly IControlComponentHolder _normalModesComponentHolder;
        private readonly IControlComponentHolder _collapseButtonComponentHolder;
        private readonly IHammerRoundBarIndicatorsRackComponentMobile _indicatorsRackView;
        private readonly IHammerRoundBarProgressRackComponent _progressRackComponent;
        private readonly AbstractButtonNode _rackButton;
        private readonly AbstractNode _targetNode;
        private readonly IControlComponentHolder _targetComponentHolder;

        /// <summary>
        /// Starts with an empty handler, so Pressed() can be raised without a null check when no
        /// one has subscribed.
        /// </summary>
        public event Action Pressed = () => { };

        public HammerRoundBarViewMobile(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var collapsedContainer = rootNode.FindById<ContainerNode>(MobileModesNodeId);
            var containerNotCollapsed = rootNode.FindById<ContainerNode>(ModesNodeId);
            _targetNode = rootNode.FindById<AbstractNode>(TargetNodeId);
            // The target's state holder has the same id as the target node and is looked up inside
            // it.
            _targetComponentHolder = _targetNode.FindById<IControlComponentHolder>(TargetNodeId);

            _indicatorsRackView = new HammerRoundBarIndicatorsRackComponentMobile(collapsedContainer,
                containerNotCollapsed);
            // Only the normal container's progress bar is updated by the progress methods below.
            _progressRackComponent = new HammerRoundBarProgressRackComponent(containerNotCollapsed);

            _collapsedbarModesComponentHolder = collapsedContainer.FindById<IControlComponentHolder>(MobileModesNodeId);
            _normalModesComponentHolder = containerNotCollapsed.FindById<IControlComponentHolder>(ModesNodeId);

            // The button is found through the base class's _rootNode, and its state holder is
            // looked up under the same id inside the button.
            _rackButton = _rootNode.FindById<AbstractButtonNode>(CollapsButtonNodeId);
            _collapseButtonComponentHolder = _rackButton.FindById<AbstractButtonNode>(CollapsButtonNodeId);

            // Starts collapsed, matching the indicator rack's own initial Collapsed flag.
            Collapsed = true;

            // A click changes no state here; it only raises Pressed.
            _rackButton.Clicked += OnRackButtonClicked;
        }

        public bool Collapsed
        {
            get;
            private set;
        }

        public bool ProgressActivated
        {
            get;
            private set;
        }

        public Vector2D ProgressTargetWorldPosition => _targetNode.TransformModel.WorldTransform.Position;

        public async Task ToProgressModeAsync()
        {
            // ProgressActivated is set only after the transition finishes, so a collapse made
            // during the transition still uses the indicator show or hide state.
            await DecorateWithDisableRackButtonAsync(ToProgressStateInternalAsync);
            ProgressActivated = true;
        }

        public Vector2D GetIndicatorTargetWorldPosition(int number)
        {
            return _indicatorsRackView.GetIndicator(number).TargetWorldPosition;
        }

        public void SetIndicatorsLimit(int amount)
        {
            _indicatorsRackView.SetSupportIndicatorsAmount(amount);
        }

        public void SetProgressMax(int value)
        {
            _progressRackComponent.SetMaxValue(value);
        }

        public Task ShowProgressCompletedAnimationAsync()
        {
            // The completed animation plays on the collapsed container's holder whichever layout
            // is showing.
            return _collapsedbarModesComponentHolder.ToStateAsync(ProgressCompletedState);
        }

        public async Task ShowProgressIncreasingAnimationAsync()
        {
            // Skipped while collapsed; otherwise the normal holder plays the hit state and then
            // returns to the default progress state, in that order.
            if (Collapsed) return;

            await _normalModesComponentHolder.ToStateAsync(ProgressHitState);
            await _normalModesComponentHolder.ToStateAsync(ProgressDefaultState);
        }

        public void FillIndicator(int number)
        {
            _indicatorsRackView.FillIndicator(number);
        }

        public void PlayTargetAnimation()
        {
            _targetComponentHolder.ToState(TargetAnimStateId);
        }

        public void SetProgressStatic(int value)
        {
            _progressRackComponent.SetProgress(value);
        }

        public Task SetProgressAnimatedAsync(int fromValue, int toValue)
        {
            // While collapsed, the value is set at once and a completed task returned, so callers
            // don't wait the 1000 ms animation.
            if (Collapsed)
            {
                _progressRackComponent.SetProgress(toValue);
                return Task.CompletedTask;
            }

            return _progressRackComponent.SetProgressAnimatedAsync(fromValue, toValue);
        }

        public void ToIndicatorsMode()
        {
            // Both holders switch to indicator mode, but the tasks are discarded, so the method
            // returns before the transitions end.
            _ = _normalModesComponentHolder.ToStateAsync(IndicatorsStateId);
            _ = _collapsedbarModesComponentHolder.ToStateAsync(IndicatorsStateId);
        }

        public Task CollapseAsync()
        {
            // The flag changes before the animation starts, so reads during the animation already
            // see the new state.
            Collapsed = true;

            return DecorateWithDisableRackButtonAsync(() =>
            {
                // Rack flag, button state and the collapsed container run together; e.g. with
                // ProgressActivated true the container goes to "show2", otherwise to "show1".
                return Task.WhenAll(
                    _indicatorsRackView.CollapseAsync(),
                    _collapseButtonComponentHolder.ToStateAsync(CollapseStateId),
                    _collapsedbarModesComponentHolder.ToStateAsync(
                        ProgressActivated ? ProgressShowStateId : IndicatorsShowStateId));
            });
        }

        public Task UncollapseAsync()
        {
            // Set before the animation, as in CollapseAsync, so GetIndicator switches to the
            // normal rack immediately.
            Collapsed = false;

            return DecorateWithDisableRackButtonAsync(() =>
            {
                // Mirrors CollapseAsync: with ProgressActivated true the collapsed container goes
                // to "hide2", otherwise to "hide1".
                return Task.WhenAll(
                    _indicatorsRackView.UncollapseAsync(),
                    _collapseButtonComponentHolder.ToStateAsync(UncollapseStateId),
                    _collapsedbarModesComponentHolder.ToStateAsync(
                        ProgressActivated ? ProgressHideStateId : IndicatorsHideStateId));
            });
        }

        private void OnRackButtonClicked()
        {
            Pressed();
        }

        private Task ToProgressStateInternalAsync()
        {
            // Plays the transition on the visible layout and snaps the hidden one straight to
            // progress mode, so both end in progress mode; e.g. when collapsed, the normal holder
            // jumps to "mode2" and the collapsed holder animates "transition".
            if (Collapsed)
            {
                _normalModesComponentHolder.ToState(ProgressStateId);
                return _collapsedbarModesComponentHolder.ToStateAsync(ToProgressTransitionStateId);
            }

            _collapsedbarModesComponentHolder.ToState(ProgressStateId);
            return _normalModesComponentHolder.ToStateAsync(ToProgressTransitionStateId);
        }

        private async Task DecorateWithDisableRackButtonAsync(Func<Task> task)
        {
            // The button is disabled for the task's whole run, so a press can't start another
            // transition; if the task faults, the exception propagates before the reset line runs.
            _rackButton.WidgetState = WidgetState.Disabled;
            await task();
            _rackButton.WidgetState = WidgetState.Default;
        }

        public bool TryGetPromoTimerView(out IPromoTimerView view)
        {
            // A new PromoTimerComponent is built on each successful call; the method returns false
            // with a null view when the content has no "promo" node.
            var promoRootNode = Content.FindById<ContainerNode>("promo");
            if (promoRootNode != null)
            {
                view = new PromoTimerComponent(promoRootNode);
                return true;
            }

            view = null;
            return false;
        }

        public bool TryGetPromoTimerHolder(out ContainerNode holder)
        {
            // True only when the content contains a "promotimer_ph" node.
            holder = Content.FindById<ContainerNode>("promotimer_ph");
            return holder != null;
        }
    }
}

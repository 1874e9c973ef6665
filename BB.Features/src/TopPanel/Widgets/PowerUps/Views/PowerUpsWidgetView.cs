/*
 * Shows the power-up count inside a clickable panel and animates changes to it. The constructor
 * looks up the panel, button, text and icon nodes by id and prepares a count-up animation builder
 * timed to the button's glow state. IncrementAsync builds a count-up animation and hands the view
 * to the visit animator. CollectAnimationAsync later starts that animation together with the glow,
 * and each animation frame writes through Amount so the stored amount follows what is shown. The
 * panel slides in and out through state transitions, and the icon's position is exposed as the
 * target for collect effects.
 */
namespace BB.Features.TopPanel.Widgets.PowerUps.Views
{
    using System;
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.Features.TopPanel.Widgets.Decorations.Common.Views;
    using BB.Features.VisitAnimator;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using ContentSystem.Scenes;
    using Monosyne;
    using Monosyne.Content;
    using Monosyne.Fsm;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;

    public class PowerUpsWidgetView : UiControl, IPowerUpsWidgetView
    {
        private readonly ControlNode _powerPanel;
        private readonly AbstractButtonNode _powerups;
        private readonly BitmapTextNode _result;
        private readonly ContainerNode _icon;
        private readonly AnimationBuilder<long> _builder;

        private long _currentAmount;

        private Animation<long> _incrementAmountAnimation;

        public event Action Clicked = () => { };

        public PowerUpsWidgetView(Func<ContainerNode, IWidgetDecorationViewComponent> widgetDecorationViewComponentFunc, ContainerNode rootNode, IHierarchicContentManager contentManager)
        : base(rootNode, contentManager)
        {
            _powerPanel = _rootNode.FindByIdAndVerify<ControlNode>("power_panel");
            _powerups = _powerPanel.FindByIdAndVerify<AbstractButtonNode>("powerups");
            _result = _powerups.FindByIdAndVerify<BitmapTextNode>("result");
            _icon = _powerups.FindByIdAndVerify<ContainerNode>("icon");
            // Fails fast if the button has no glow state, because the count-up takes its duration
            // and frame pulse from it.
            var stateAnimation = _powerups.StateMachine.FindStateById("anim_glow").VerifyElementNotNull("anim_glow");
            var animationDuration = stateAnimation.EnterAction.DurationInMilliseconds;
            IFramePulse animationFramePulse = stateAnimation.FramePulse;
            // Sharing the glow's duration and frame pulse keeps the number count-up in step with
            // the glow when both run in CollectAnimationAsync.
            _builder = new AnimationBuilder<long>()
                .FramePulse(animationFramePulse)
                .Duration(animationDuration)
                .Easing(Tweens.LinearWithRounding);

            // The decoration component is created over the same root node, so decorations live
            // inside this view's hierarchy.
            WidgetDecorationComponent = widgetDecorationViewComponentFunc(_rootNode);

            _powerups.Clicked += () =>
            {
                Clicked();
            };
        }

        public IWidgetDecorationViewComponent WidgetDecorationComponent { get; }

        public long Amount
        {
            set
            {
                // Also tracks the value as the start point for the next count-up, so animation
                // frames keep it current as they run.
                _currentAmount = value;
                _result.SetText(value.ToCommaSeparatedString());
            }
        }

        private void BuildIncrementAmountAnimation(long amount)
        {
            // The builder receives the start value and the difference, for example 10 and 5 when
            // going from 10 to 15.
            var animation = _builder.Build(_currentAmount, amount - _currentAmount);
            // Owned while it runs; Finished releases ownership and clears the field, so a finished
            // animation is not started again.
            AddOwnership(animation);
            animation.Updated += (v) =>
            {
                Amount = v;
            };
            animation.Finished += () =>
            {
                RemoveOwnership(animation);
                _incrementAmountAnimation = null;
            };
            // Only built here; nothing runs until CollectAnimationAsync starts it.
            _incrementAmountAnimation = animation;
        }

        public void Animate(IVisitAnimator<IPowerUpsWidgetView> visitAnimator)
        {
            if (!visitAnimator.HasAnimation)
            {
                // Plain pulse used only when no visit animation will play.
                _powerups.ToState("anim");
            }
        }

        public async Task IncrementAsync(long amount, IVisitAnimator<IPowerUpsWidgetView> visitAnimator)
        {
            // Skips the animation when the amount is unchanged or there is nothing to play; the
            // final assignment still sets the exact value.
            if (amount != _currentAmount && visitAnimator.HasAnimation)
            {
                // The button stays disabled for the whole visit animation and is enabled again
                // afterwards.
                _powerups.Disabled = true;
                BuildIncrementAmountAnimation(amount);
                await visitAnimator.PlayAsync(this);
                _powerups.Disabled = false;
            }
            Amount = amount;
        }

        public Task MoveInAsync()
        {
            return _powerPanel.ToStateAsync("move_down");
        }

        public void MoveOut()
        {
            _powerPanel.ToState("move_up");
        }

        public Task CollectAnimationAsync()
        {
            // With no prepared count-up, only the glow runs and the numeric part completes
            // immediately.
            var increaseAmountTask = _incrementAmountAnimation != null
                ? _incrementAmountAnimation.StartAsync()
                : Task.CompletedTask;
            return Task.WhenAll(
                _powerups.ToStateAsync("anim_glow"),
                increaseAmountTask);
        }

        public Vector2D GetRelativeCollectPosition(AbstractNode node)
        {
            // The position is relative to the given node, so a caller can move effects toward the
            // icon within its own coordinates.
            return _icon.CalculateRelativePosition(node);
        }
    }
}

/*
 * Credits widget view over a scene node tree. It finds its panel, button, amount text, "more in"
 * text and icon nodes by id at construction, and times its count-up animation from the button's
 * "anim" state. When the balance grows, either the count-up runs right away with the "anim" state,
 * or, if a visit animator has an animation, it is prepared for CollectAnimationAsync to start
 * during playback. Panel states slide the widget in and out, and a decoration component is built
 * over the panel.
 */
namespace BB.Features.TopPanel.Widgets.Credits.Views
{
    using System;
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.Features.Communication.StaticData;
    using BB.Features.TopPanel.Widgets.Decorations.Common.Views;
    using BB.Features.VisitAnimator;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using BB.Utils;
    using Monosyne;
    using Monosyne.Content;
    using Monosyne.Fsm;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;

    public class CreditsWidgetView : UiControl, ICreditsWidgetView
    {
        private readonly ControlNode _creditsPanel;
        private readonly AbstractButtonNode _credits;
        private readonly BitmapTextNode _result;
        private readonly ControlNode _moreText;
        private readonly ContainerNode _icon;
        private readonly BitmapTextNode _more;
        private readonly AnimationBuilder<long> _builder;
        private Animation<long> _incrementAmountAnimation;

        public CreditsWidgetView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            Func<ContainerNode, IWidgetDecorationViewComponent> widgetDecorationViewComponentFunc) : base(rootNode, contentManager)
        {
            _creditsPanel = _rootNode.FindByIdAndVerify<ControlNode>("credits_panel");
            _credits = _creditsPanel.FindByIdAndVerify<AbstractButtonNode>("credits");
            _result = _credits.FindByIdAndVerify<BitmapTextNode>("result");
            _moreText = _credits.FindByIdAndVerify<ControlNode>("more_text");
            _icon = _credits.FindByIdAndVerify<ContainerNode>("icon");
            _more = _moreText.FindByIdAndVerify<BitmapTextNode>("more");

            // The count-up reuses the "anim" state's enter duration and frame pulse, so the
            // rolling number and the button animation run for the same length.
            var animState = _credits.StateMachine.FindStateById("anim").VerifyElementNotNull("anim");
            var duration = animState.EnterAction.DurationInMilliseconds;
            var framePulse = animState.FramePulse;

            _builder = new AnimationBuilder<long>()
                .FramePulse(framePulse)
                .Duration(duration)
                .Easing(Tweens.LinearWithRounding);

            WidgetDecorationComponent = widgetDecorationViewComponentFunc(_creditsPanel);
            // The lambda raises the view's own Clicked event at click time, so subscribers added
            // after construction still receive clicks.
            _credits.Clicked += () => { Clicked(); };
        }

        /// <summary>
        /// Starts with an empty handler so Clicked() can be raised without a null check when nobody
        /// has subscribed.
        /// </summary>
        public event Action Clicked = () => { };

        public IWidgetDecorationViewComponent WidgetDecorationComponent { get; }

        public long Amount
        {
            set => _result.SetText(value.ToCommaSeparatedString());
        }

        public bool MoreInVisible
        {
            // Switches the "more" text between the "show_text" and "default" states; there is no
            // getter.
            set => _moreText.ToState(value ? "show_text" : "default");
        }

        public TimeSpan MoreIn
        {
            set => LanguageManager.Localize(_more, 18, TimeFormatter.ToCountdown(value));
        }

        public Task MoveInAsync()
        {
            return _creditsPanel.ToStateAsync("move_down");
        }

        public void MoveOut()
        {
            _creditsPanel.ToState("move_up");
        }

        /// <summary>
        /// Plays "anim_glow" and, if IncrementAsync has prepared a count-up, starts it alongside.
        /// The task completes when both finish; without a prepared count-up only the glow plays.
        /// </summary>
        public Task CollectAnimationAsync()
        {
            var incrementAmountAnimationAction = _incrementAmountAnimation != null
                ? _incrementAmountAnimation.StartAsync()
                : Task.CompletedTask;
            return Task.WhenAll(_credits.ToStateAsync("anim_glow"), incrementAmountAnimationAction);
        }

        public Vector2D GetRelativeCollectPosition(AbstractNode node)
        {
            return _icon.CalculateRelativePosition(node);
        }

        /// <summary>
        /// With a visit animation, the count-up is only stored for CollectAnimationAsync, the
        /// button stays disabled while the animator plays, and the amount is then set to the total
        /// (initial 100 plus amount 50 gives 150). Without one, the count-up starts at once and the
        /// task completes when the "anim" state finishes.
        /// </summary>
        public async Task IncrementAsync(long initial, long amount, IVisitAnimator<ICreditsWidgetView> animator)
        {
            if (animator.HasAnimation)
            {
                _incrementAmountAnimation = GetIncrementBalanceAnimation(initial, amount);
                // Clearing the field when the animation finishes keeps CollectAnimationAsync from
                // starting a spent animation a second time.
                _incrementAmountAnimation.Finished += () => _incrementAmountAnimation = null;
                _credits.Disabled = true;
                await animator.PlayAsync(this);
                _credits.Disabled = false;
                Amount = initial + amount;
            }
            else
            {
                GetIncrementBalanceAnimation(initial, amount).Start();
                await _credits.ToStateAsync("anim");
            }
        }

        /// <summary>
        /// Each call builds a new animation from the shared builder. AddOwnership registers it with
        /// the view until Finished calls RemoveOwnership, and every update writes the current value
        /// through Amount.
        /// </summary>
        private Animation<long> GetIncrementBalanceAnimation(long initial, long amount)
        {
            var animation = _builder.Build(initial, amount);
            AddOwnership(animation);
            animation.Updated += v => Amount = v;
            animation.Finished += () => RemoveOwnership(animation);
            return animation;
        }
    }
}

/*
 * Drives the regular wheel's summary banner, which shows a regular reward and an elite reward side
 * by side with a lock over the elite side. The constructor resolves all nodes by id from the root
 * node once, wires the info and learn buttons, and wraps the elite_tooltip node in a
 * TooltipComponent. Later calls only switch named states on those nodes or add reward views to
 * placeholders. Callers fill each side with a Set...Reward method and toggle the lock with
 * ShowLock or HideLock, or take the returned AbstractAction objects for the unlock and particle
 * animations and sequence those themselves. Clicks reach the outside only through the two events.
 */
namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views
{
    using System;

    using BB.Assets;
    using BB.Features.BlitzyFortune.Modules.Wheels.Views;
    using BB.Features.Views.Components;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using BB.UI;

    using ContentSystem.Scenes;

    using Monosyne;
    using Monosyne.Actions;
    using Monosyne.Content;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;


    internal class RegularSummaryBannerView : SummaryBannerViewBase, IRegularSummaryBannerView
    {
        /// <summary>
        /// Lock icon states: 'static' while locked, 'default' when hidden at once, 'unlock' when
        /// opened with animation.
        /// </summary>
        private readonly IControlComponentHolder _lockStates;

        /// <summary>
        /// Overlay over the elite reward, kept in step with the lock: 'static' while locked,
        /// 'hidden' or 'unlock' otherwise.
        /// </summary>
        private readonly IControlComponentHolder _eliteOverlayStates;

        /// <summary>
        /// Switches the regular slot between 'simple' (icon plus amount text) and 'styled_ui' (icon
        /// only).
        /// </summary>
        private readonly IControlComponentHolder _regularRewardStates;

        private readonly ContainerNode _regularRewardIconPlaceholder;

        private readonly AbstractTextRendererNode _regularRewardAmount;

        /// <summary>
        /// Elite counterpart of the regular reward states, using the same 'simple' and 'styled_ui'
        /// names.
        /// </summary>
        private readonly IControlComponentHolder _eliteRewardStates;

        private readonly ContainerNode _eliteRewardIconPlaceholder;

        private readonly AbstractTextRendererNode _eliteRewardAmount;

        // we cast to AbstractButtonNode intentionally to disable backplate BackTouch handling
        private readonly AbstractButtonNode _joinEliteButton;
        /// <summary>
        /// Built in the constructor with IsTouchAllowed as its touch predicate; shown by the two
        /// Show...Tooltip methods and hidden on a learn-button click.
        /// </summary>
        private readonly TooltipComponent _joinEliteTooltip;

        /// <summary>
        /// Chooses the tooltip text: 'top_reward' or 'unlock_elite'.
        /// </summary>
        private readonly IControlComponentHolder _joinEliteTooltipTextStates;
        /// <summary>
        /// Both particle holders are driven only through their 'play' state, as returned actions.
        /// </summary>
        private readonly IControlComponentHolder _regularRewardParticlesStates;
        private readonly IControlComponentHolder _eliteRewardParticlesStates;

        /// <summary>
        /// All node lookups happen here once; the other methods only use the stored references.
        /// </summary>
        public RegularSummaryBannerView(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager)
            : base(rootNode, contentManager)
        {
            _lockStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("lock_states");
            
            _eliteOverlayStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("lock_states_overlay");

            _regularRewardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("regular_reward_value_states");
            _regularRewardIconPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("regular_reward_ph");
            _regularRewardAmount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("regular_tf_value");

            _eliteRewardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("elite_reward_value_states");
            _eliteRewardIconPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("elite_reward_ph");
            _eliteRewardAmount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("elite_tf_value");

            _regularRewardParticlesStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("regular_reward_particles_states");
            _eliteRewardParticlesStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("elite_reward_particles_states");

            var infoButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("i_btn");
            // The lambda reads InfoButtonClicked at click time, so handlers subscribed after
            // construction are still reached.
            infoButton.Clicked += () => InfoButtonClicked();

            var joinEliteTooltip = rootNode.FindByIdAndVerify<ControlNode>("elite_tooltip");
            // The learn button and the text states are looked up inside the tooltip node, not the
            // whole banner.
            _joinEliteButton = joinEliteTooltip.FindByIdAndVerify<AbstractButtonNode>("learn_btn");
            _joinEliteTooltipTextStates = joinEliteTooltip.FindByIdAndVerify<IControlComponentHolder>("text_states");
            // IsTouchAllowed reads _joinEliteButton, which is assigned on the line above this
            // call.
            _joinEliteTooltip = new TooltipComponent(
                inputManager,
                joinEliteTooltip, 
                joinEliteTooltip, 
                IsTouchAllowed);

            _joinEliteButton.Clicked += OnJoinEliteButtonClicked;
        }

        /// <summary>
        /// Both events start with an empty handler, so raising them needs no null check.
        /// </summary>
        public event Action JoinEliteButtonClicked = () => { };

        public event Action InfoButtonClicked = () => { };

        /// <summary>
        /// Recomputed on each read relative to the base view's Content, so it follows the
        /// placeholder's current layout.
        /// </summary>
        public Vector2D RegularFlyingRewardPosition => _regularRewardIconPlaceholder.CalculateRelativePosition(Content);

        public Vector2D EliteFlyingRewardPosition => _eliteRewardIconPlaceholder.CalculateRelativePosition(Content);

        /// <summary>
        /// Selects the 'simple' layout, then adds the icon and sets the amount text exactly as
        /// passed in, with no formatting here.
        /// </summary>
        public void SetRegularSimpleReward(IContentView rewardView, string amount)
        {
            _regularRewardStates.ToState("simple");

            _regularRewardIconPlaceholder.AddWithScaling(rewardView);
            _regularRewardAmount.SetText(amount);
        }

        /// <summary>
        /// The styled variant takes no amount; only the icon is added.
        /// </summary>
        public void SetRegularStyleUiReward(IContentView rewardView)
        {
            _regularRewardStates.ToState("styled_ui");
            _regularRewardIconPlaceholder.AddWithScaling(rewardView);
        }

        public void SetEliteSimpleReward(IContentView rewardView, string amount)
        {
            _eliteRewardStates.ToState("simple");

            _eliteRewardIconPlaceholder.AddWithScaling(rewardView);
            _eliteRewardAmount.SetText(amount);
        }

        public void SetEliteStyleUiReward(IContentView rewardView)
        {
            _eliteRewardStates.ToState("styled_ui");

            _eliteRewardIconPlaceholder.AddWithScaling(rewardView);
        }

        public void HideLock()
        {
            _lockStates.ToState("default");
            _eliteOverlayStates.ToState("hidden");
        }

        public void ShowLock()
        {
            // initial icon tweening shouldn't look as a completed action, so the same 'locked' state is used
            _lockStates.ToState("static");
            _eliteOverlayStates.ToState("static");
        }

        /// <summary>
        /// Returns the action without running it; it moves the lock to 'unlock' and waits, and the
        /// caller decides when it starts.
        /// </summary>
        public AbstractAction GetOpenAndHideLockAction()
        {
            return _lockStates.GetActionToChangeStateAndWait("unlock");
        }

        public AbstractAction GetUnlockEliteRewardAction()
        {
            return _eliteOverlayStates.GetActionToChangeStateAndWait("unlock");
        }

        /// <summary>
        /// The text state is set before Show, so the tooltip never appears with the previous text.
        /// </summary>
        public void ShowTopRewardsEliteTooltip()
        {
            _joinEliteTooltipTextStates.ToState("top_reward");
            _joinEliteTooltip.Show();
        }

        public void ShowJoinEliteTooltip()
        {
            _joinEliteTooltipTextStates.ToState("unlock_elite");
            _joinEliteTooltip.Show();
        }

        public AbstractAction GetRegularRewardParticlesAnimation()
        {
            return _regularRewardParticlesStates.GetActionToChangeStateAndWait("play");
        }

        public AbstractAction GetEliteRewardParticlesAnimation()
        {
            return _eliteRewardParticlesStates.GetActionToChangeStateAndWait("play");
        }

        /// <summary>
        /// Hides the tooltip first, so JoinEliteButtonClicked handlers see it already closed.
        /// </summary>
        private void OnJoinEliteButtonClicked()
        {
            _joinEliteTooltip.Hide();

            JoinEliteButtonClicked();
        }

        /// <summary>
        /// Touch predicate for the tooltip: false for any point on the learn button, true
        /// everywhere else.
        /// </summary>
        private bool IsTouchAllowed(Point touchPoint)
        {
            return !_joinEliteButton.IsInPoint(touchPoint);
        }
    }
}

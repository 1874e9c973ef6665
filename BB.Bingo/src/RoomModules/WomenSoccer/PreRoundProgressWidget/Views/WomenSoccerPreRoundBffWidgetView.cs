/*
 * Adapts a pre-round widget's scene nodes (a buy button with a booster timer, a minigame button, a
 * teaser and a timer label) to the presenter-facing view interface. The constructor resolves every
 * node once by id, so a missing id fails when the view is built rather than later. Button clicks
 * are re-raised as the `BuyButtonClicked` and `MinigameButtonClicked` events. The four state
 * methods drive the buy button's state holder, and `_isBoostActivated` records which side of the
 * booster/timer transition it is on.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    internal class WomenSoccerPreRoundBffWidgetView : UiControl, IWomenSoccerPreRoundBffWidgetView
    {
        #region Fields

        private readonly IControlComponentHolder _buyButtonStates;
        private readonly IControlComponentHolder _teaserStates;
        private readonly AbstractTextRendererNode _timerTextNode;
        private readonly AbstractButtonNode _minigameButton;
        /// <summary>
        /// True once the buy button has moved to its timer states; it stops `SetActivateState` from
        /// replaying its transition.
        /// </summary>
        private bool _isBoostActivated;

        #endregion

        #region Constructors

        public WomenSoccerPreRoundBffWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _buyButtonStates = (rootNode).FindByIdAndVerify<IControlComponentHolder>("buy_btn");
            _teaserStates = (rootNode).FindByIdAndVerify<IControlComponentHolder>("teaser");
            _timerTextNode = (rootNode).FindByIdAndVerify<AbstractTextRendererNode>("timer_txt");
            _minigameButton = (rootNode).FindByIdAndVerify<AbstractButtonNode>("minigame_btn");

            // The lambdas read the event field at click time, so handlers that subscribe after
            // construction still receive clicks.
            rootNode
                .FindByIdAndVerify<AbstractButtonNode>("buy_btn")
                .Clicked += () => BuyButtonClicked();

            _minigameButton
                .Clicked += () => MinigameButtonClicked();

            // The tooltip node is looked up from the base class's `_rootNode`, not the constructor
            // parameter.
            TooltipNode = NodeExtensions.FindByIdAndVerify<ControlNode>(_rootNode, "teaser_top");
            // The frame pulse is taken from the buy button's state holder, so callers share its
            // timing.
            FramePulse = _buyButtonStates.FramePulse;
        }

        #endregion

        #region Properties

        public AbstractNode TooltipNode { get; }
        public IFramePulse FramePulse { get; }
        #endregion

        public void SetButtonEnabled(bool enabled)
        {
            _minigameButton.Disabled = !enabled;
        }

        #region IWomenSoccerPreRoundBffWidgetView implementation

        /// <summary>
        /// The empty starting handlers keep the invocation lists non-empty, so the click lambdas
        /// can raise the events without a null check.
        /// </summary>
        public event Action BuyButtonClicked = () => { };
        public event Action MinigameButtonClicked = () => { };

        public void SetTime(TimeSpan timeSpan)
        {
            _timerTextNode.SetText(timeSpan.ToShortDescriptionString());
        }

        /// <summary>
        /// Animates booster to timer only on the first call after an expiry; repeated calls do
        /// nothing until `SetExpireState` or `SetExpiredState` clears the flag.
        /// </summary>
        public void SetActivateState()
        {
            if (!_isBoostActivated)
            {
                _isBoostActivated = true;
                _buyButtonStates.ToState("booster_to_timer");
            }
        }

        /// <summary>
        /// Jumps straight to the settled timer state with no transition, for example when the view
        /// opens with a boost already running.
        /// </summary>
        public void SetActivatedState()
        {
            _isBoostActivated = true;
            _buyButtonStates.ToState("up_timer");
        }

        /// <summary>
        /// Plays the timer-to-booster transition whatever the current flag, then allows
        /// `SetActivateState` to animate again.
        /// </summary>
        public void SetExpireState()
        {
            _isBoostActivated = false;
            _buyButtonStates.ToState("timer_to_booster");
        }

        public void SetExpiredState()
        {
            _isBoostActivated = false;
            _buyButtonStates.ToState("up");
        }

        /// <summary>
        /// The returned task follows the teaser transition, and the token is passed to the state
        /// holder so the caller can cancel it.
        /// </summary>
        public Task ShowTeaserAsync(bool withTooltip, CancellationToken token)
        {
            return _teaserStates.ToStateAsync(withTooltip ? "with_tooltip" : "without_tooltip", token);
        }

        public void HideTeaser()
        {
            _teaserStates.ToState("empty");
        }

        #endregion
    }
}

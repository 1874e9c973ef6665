/*
 * Presents the pre-round side widget: its mode states, the buy button's booster and timer states,
 * a countdown text, a teaser animation, and the world point where the flying mode item lands. The
 * constructor looks up the nodes and reads both teaser durations once, so the controller later
 * only calls state switches. _isBoostActivated records which side the buy button shows, so a
 * repeated activation call does not replay the animated transition.
 */
using System;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundSideWidget.Views
{
    internal class WomenSoccerPreRoundSideWidgetView : UiControl, IWomenSoccerPreRoundSideWidgetView
    {
        private readonly IControlComponentHolder _modeStates;
        private readonly IControlComponentHolder _buyButtonStates;
        private readonly AbstractTextRendererNode _timerTextNode;
        private readonly IControlComponentHolder _teaserStates;
        private readonly float _teaserWithTooltipDurationMs;
        private readonly float _teaserWithoutTooltipDurationMs;
        private readonly ContainerNode _modeSelectionFlyItemTargetNode;
        /// <summary>
        /// Set by both activation methods and cleared by both expire methods; only SetActivateState
        /// reads it.
        /// </summary>
        private bool _isBoostActivated;
        
        public event Action BuyButtonClicked = delegate { };

        public WomenSoccerPreRoundSideWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _modeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("modes");
            _buyButtonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("buy_btn");
            _timerTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("timer_txt");
            _teaserStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("teaser");
            // Both durations are cached so that the controller's teaser loop can add them to its
            // wait time each cycle.
            _teaserWithTooltipDurationMs = _teaserStates.FindStateDuration("with_tooltip");
            _teaserWithoutTooltipDurationMs = _teaserStates.FindStateDuration("without_tooltip");
            _modeSelectionFlyItemTargetNode = rootNode.FindByIdAndVerify<ContainerNode>("target_ph");

            var buyButtonNode = rootNode.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("buy_btn");
            buyButtonNode.Clicked += () => BuyButtonClicked();
        }

        public void SetMode(int modeIndex, bool isModeLocked)
        {
            // State names encode the index and the lock; for example, index 3 gives
            // "mode_3_locked" when locked and "mode_3" when not.
            var modeStateName = isModeLocked ? $"mode_{modeIndex}_locked" : $"mode_{modeIndex}";
            _modeStates.ToState(modeStateName);
        }

        public void SetModeWithTransitionAnimation(int oldModeIndex, int newModeIndex)
        {
            // The name carries both indices; for example, going from 1 to 2 gives "mode_1_2", so
            // the scene needs a state with that name for each pair the controller passes.
            var modeStateName = $"mode_{oldModeIndex}_{newModeIndex}";
            _modeStates.ToState(modeStateName);
        }

        public void SetTime(TimeSpan timeSpan)
        {
            _timerTextNode.SetText(TimeFormatter.ToShortDescriptionString(timeSpan));
        }

        public void SetActivateState()
        {
            // The guard plays "booster_to_timer" only when coming from the booster side; a second
            // call while activated changes nothing.
            if (!_isBoostActivated)
            {
                _isBoostActivated = true;
                _buyButtonStates.ToState("booster_to_timer");
            }
        }

        public void SetActivatedState()
        {
            // Jumps straight to the timer state without the transition and marks the boost active,
            // so a later SetActivateState call is skipped.
            _isBoostActivated = true;
            _buyButtonStates.ToState("up_timer");
        }

        public void SetExpireState()
        {
            // Unlike SetActivateState, this has no guard and replays "timer_to_booster" on every
            // call.
            _isBoostActivated = false;
            _buyButtonStates.ToState("timer_to_booster");
        }

        public void SetExpiredState()
        {
            _isBoostActivated = false;
            _buyButtonStates.ToState("up");
        }

        public float GetTeaserAnimationDuration(bool withTooltip)
        {
            return withTooltip ? _teaserWithTooltipDurationMs : _teaserWithoutTooltipDurationMs;
        }

        public Vector2D GetModeSelectionItemFlyTargetWorldPosition()
        {
            // Uses the same parent local-to-world conversion as the start point, so both ends of
            // the flight path are in one coordinate space.
            return _modeSelectionFlyItemTargetNode.Parent!
                .CalculateLocalToWorld(_modeSelectionFlyItemTargetNode.TransformModel.Position);
        }

        public void ShowTeaser(bool withTooltip)
        {
            _teaserStates.ToState(withTooltip ? "with_tooltip" : "without_tooltip");
        }

        public void HideTeaser()
        {
            _teaserStates.ToState("empty");
        }
    }
}

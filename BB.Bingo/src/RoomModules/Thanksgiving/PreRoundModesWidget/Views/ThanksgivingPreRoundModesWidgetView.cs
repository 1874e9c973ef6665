/*
 * Widget view for the pre-round modes badge. It drives three state holders found by id under the
 * root: one for the mode, one for the boost and one for the teaser. It also forwards timer updates
 * to a BoostTimerComponent. Mode state names are built from mode indices. Teaser animation lengths
 * are read from their states once at construction, so the controller can time its teaser loop.
 */
using System;
using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundModesWidget.Views
{
    internal class ThanksgivingPreRoundModesWidgetView : UiControl,
        IThanksgivingPreRoundModesWidgetView
    {
        private readonly IControlComponentHolder _modeStates;

        private readonly IControlComponentHolder _boostStates;
        private readonly BoostTimerComponent _boostTimerComponent;

        private readonly IControlComponentHolder _teaserStates;
        private readonly float _teaserWithTooltipDurationMs;
        private readonly float _teaserWithoutTooltipDurationMs;

        /// <summary>
        /// Starts with an empty handler, so the buy button can raise it with no subscribers.
        /// </summary>
        public event Action BuyButtonClicked = () => { };

        public ThanksgivingPreRoundModesWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _modeStates = rootNode.FindById<IControlComponentHolder>("modes");

            rootNode.FindById<AbstractButtonNode>("buy_btn").Clicked += () =>
            {
                BuyButtonClicked();
            };

            _boostStates = rootNode.FindById<IControlComponentHolder>("boost");
            _boostTimerComponent = new BoostTimerComponent(rootNode.FindById<ContainerNode>("boost_timer"));

            _teaserStates = rootNode.FindById<IControlComponentHolder>("teaser");
            // Durations are cached here; GetTeaserAnimationDuration returns them without querying
            // the holder again.
            _teaserWithTooltipDurationMs = _teaserStates.FindStateDuration("with_tooltip");
            _teaserWithoutTooltipDurationMs = _teaserStates.FindStateDuration("without_tooltip");
        }

        /// <summary>
        /// Index 2 selects "mode_2_locked" when locked and "mode_2" otherwise.
        /// </summary>
        public void SetMode(int modeIndex, bool isModeLocked)
        {
            _modeStates.ToState(isModeLocked ? $"mode_{modeIndex}_locked"
                                             : $"mode_{modeIndex}");
        }

        /// <summary>
        /// Transition states are named by both indices, e.g. going from 1 to 3 gives "mode_1_3".
        /// </summary>
        public void SetModeWithTransitionAnimation(int oldModeIndex, int newModeIndex)
        {
            _modeStates.ToState($"mode_{oldModeIndex}_{newModeIndex}");
        }

        public void ShowTeaser(bool withTooltip)
        {
            _teaserStates.ToState(withTooltip ? "with_tooltip" : "without_tooltip");
        }

        public void HideTeaser()
        {
            _teaserStates.ToState("empty");
        }

        public float GetTeaserAnimationDuration(bool withTooltip)
        {
            return withTooltip ? _teaserWithTooltipDurationMs : _teaserWithoutTooltipDurationMs;
        }

        public void SetTime(TimeSpan timeSpan)
        {
            _boostTimerComponent.SetTime(timeSpan);
        }

        /// <summary>
        /// The animated "off_anim" and static "off" states pair with the matching timer component
        /// calls, as do "on_anim" and "on" below.
        /// </summary>
        public void SetExpireState()
        {
            _boostStates.ToState("off_anim");
            _boostTimerComponent.SetExpireState();
        }

        public void SetExpiredState()
        {
            _boostStates.ToState("off");
            _boostTimerComponent.SetExpiredState();
        }

        public void SetActivateState()
        {
            _boostStates.ToState("on_anim");
            _boostTimerComponent.SetActivateState();
        }

        public void SetActivatedState()
        {
            _boostStates.ToState("on");
            _boostTimerComponent.SetActivatedState();
        }
    }
}

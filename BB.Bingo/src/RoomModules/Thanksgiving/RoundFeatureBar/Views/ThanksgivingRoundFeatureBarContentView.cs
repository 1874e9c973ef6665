/*
 * Shows the bar's bingo state in one of two presentations, active boost and inactive boost, each
 * with its own state holder and "multiplier_text" counter. SetBoostState records which
 * presentation is current and switches "promo" between "on" and "off". The bingo-state methods
 * then act only on the current presentation, through BoostStates and BoostCounterTextNode.
 * _isBoostActive starts false, so the inactive presentation is used until SetBoostState(true) is
 * called.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Thanksgiving.RoundFeatureBar.Views
{
    internal class ThanksgivingRoundFeatureBarContentView : UiControl, IThanksgivingRoundFeatureBarContentView
    {
        private readonly IControlComponentHolder _activeInactiveBoostPresentationStates;
        private readonly IControlComponentHolder _activeBoostStates;
        private readonly IControlComponentHolder _inactiveBoostStates;
        private readonly AbstractTextRendererNode _activeBoostCounterTextNode;
        private readonly AbstractTextRendererNode _inactiveBoostCounterTextNode;
        private bool _isBoostActive;

        public ThanksgivingRoundFeatureBarContentView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var inactiveBoostPresentationNode =
                rootNode.FindById<ControlNode>("boost_inactive");
            var activeBoostPresentationNode =
                rootNode.FindById<ControlNode>("boost_active");
            _activeInactiveBoostPresentationStates =
                _rootNode.FindById<IControlComponentHolder>("promo");
            // The presentation ControlNodes serve directly as their own state holders.
            _activeBoostStates = activeBoostPresentationNode;
            _inactiveBoostStates = inactiveBoostPresentationNode;
            _activeBoostCounterTextNode = activeBoostPresentationNode.FindById<AbstractTextRendererNode>(
                "multiplier_text");
            _inactiveBoostCounterTextNode = inactiveBoostPresentationNode.FindById<AbstractTextRendererNode>(
                "multiplier_text");
        }

        /// <summary>
        /// Chooses the presentation by the last value given to SetBoostState; the other
        /// presentation keeps whatever state it had.
        /// </summary>
        private IControlComponentHolder BoostStates => _isBoostActive ? _activeBoostStates : _inactiveBoostStates;

        private AbstractTextRendererNode BoostCounterTextNode =>
            _isBoostActive ? _activeBoostCounterTextNode : _inactiveBoostCounterTextNode;

        public void SetBoostState(bool isBoostActive)
        {
            _isBoostActive = isBoostActive;
            _activeInactiveBoostPresentationStates.ToState(_isBoostActive
                ? "on"
                : "off");
        }

        public void SetNoBingoState()
        {
            BoostStates.ToState("default");
        }

        public void SetOneBingoState()
        {
            BoostStates.ToState("win_single");
        }

        /// <summary>
        /// The counter is updated only in the current presentation; e.g. bingoCount 3 gives state
        /// "win_multiple" and the text "x3".
        /// </summary>
        public void SetMultipleBingoState(int bingoCount)
        {
            BoostStates.ToState("win_multiple");
            BoostCounterTextNode.SetText($"x{bingoCount}");
        }
    }
}

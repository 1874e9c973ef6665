/*
 * Adapts a loaded bingo button node to the card's bingo button interface. It finds the "bingo_btn"
 * button and its "bingo_btn_states" child control, forwards player clicks through Clicked, and
 * maps state calls onto nodes. Hidden, disabled, up and dis live on the button itself, while blink
 * and regular are states of the inner control.
 */
using System;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.SecretKey.Round.Views
{
    internal class SecretKeyBingoButtonView : UiControl, IBingoButtonView
    {
        private readonly ControlNode _bingoButtonStates;

        private readonly ButtonNode _button;

        /// <summary>
        /// Starts with an empty handler so Clicked can be invoked without a null check.
        /// </summary>
        public event Action<BingoButtonClickInitiator> Clicked = _ => { };

        public SecretKeyBingoButtonView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _button = _rootNode.FindById<ButtonNode>("bingo_btn");
            // Real taps are always reported as Player; ForceClick raises the same event with any
            // other initiator.
            _button.Clicked += () => { Clicked(BingoButtonClickInitiator.Player); };
            _bingoButtonStates = _button.FindById<ControlNode>("bingo_btn_states");
        }

        public bool Enabled => !_button.Disabled;

        public void SetButtonHidden(bool hidden)
        {
            _button.Hidden = hidden;
        }

        public void SetButtonEnabled(bool enabled)
        {
            _button.Disabled = !enabled;
        }

        public void ForceClick(BingoButtonClickInitiator initiator)
        {
            Clicked(initiator);
        }

        public void ToBlinkState()
        {
            _bingoButtonStates.ToState("blink");
        }

        /// <summary>
        /// Changes only the visual state; the Disabled flag behind Enabled is set separately
        /// through SetButtonEnabled.
        /// </summary>
        public void ToDisableState()
        {
            _button.ToState("dis");
        }

        public void ToEnableState()
        {
            _button.ToState("up");
        }

        public void ToRegularState()
        {
            _bingoButtonStates.ToState("regular");
        }
    }
}

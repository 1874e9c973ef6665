/*
 * Rules popup that closes with no value once its go button is used. The constructor finds the
 * state holder and the button by id, and wires up the click and, when the settings allow it, the
 * Enter key. The handler plays the hide state, then closes.
 */
using System;
using BB.Features.Utils;
using static BB.MonosyneExt.Utils.StateUtils;
using static BB.MonosyneExt.NodeExtensions;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.Components;

namespace BB.Features.Chef.Popup.GoldenPantry.Rules
{
    internal class GoldenPantryRulesPopup : BB.Assets.Popup<Unit>, IGoldenPantryRulesPopup
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly AbstractButtonNode _goButton;

        public GoldenPantryRulesPopup(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            _goButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("button_go");

            _goButton.Clicked += HideAndClose;
            // The Enter key triggers the button only when HandleEnterKey is set in the keyboard
            // settings.
            _goButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        private async void HideAndClose()
        {
            // Detaching first means that repeated clicks during the hide animation cannot start a
            // second close.
            _goButton.Clicked -= HideAndClose;
            await _popupStates.ToStateAsync("hide");
            DoClose(Unit.Nothing);
        }
    }
}

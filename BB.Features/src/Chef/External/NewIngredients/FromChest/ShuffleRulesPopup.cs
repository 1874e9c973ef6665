/*
 * A rules popup with no result value. Pressing the go button, or Enter when the settings enable
 * it, plays the hide state and then closes the popup with Unit.Nothing.
 */
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.External.NewIngredients.FromChest
{
    internal class ShuffleRulesPopup : Popup<Unit>, IShuffleRulesPopup
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly AbstractButtonNode _goButton;

        public ShuffleRulesPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            _goButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("button_go");
            _goButton.Clicked += HideAndClose;
            _goButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        private async void HideAndClose()
        {
            // Unsubscribing first means further clicks during the hide animation do not start a
            // second close.
            _goButton.Clicked -= HideAndClose;
            await _popupStates.ToStateAsync("hide");
            DoClose(Unit.Nothing);
        }
    }
}

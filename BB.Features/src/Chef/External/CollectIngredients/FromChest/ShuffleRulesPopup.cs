/*
 * A rules popup with no meaningful result. Its go button plays the "hide" state on the popup
 * states and then closes the popup with Unit.Nothing. The Enter key triggers the same button when
 * the keyboard settings ask for it.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal class ShuffleRulesPopup : Popup<Monosyne.Unit>, IShuffleRulesPopup
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly AbstractButtonNode _goButton;

        public ShuffleRulesPopup([NotNull] ContainerNode rootNode,
            [NotNull] IHierarchicContentManager contentManager,
            [NotNull] IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            _goButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("button_go");
            _goButton.Clicked += HideAndClose;
            _goButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        /// <summary>
        /// This is an async void event handler, so the close happens after the hide animation
        /// finishes, and the caller of Clicked does not wait for it.
        /// </summary>
        private async void HideAndClose()
        {
            // The handler is removed before awaiting, so further clicks during the hide animation
            // cannot start a second hide and close.
            _goButton.Clicked -= HideAndClose;
            await _popupStates.ToStateAsync("hide");
            DoClose(Monosyne.Unit.Nothing);
        }
    }
}

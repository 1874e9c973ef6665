/*
 * Popup that shows how much rarity the player is missing. Its "play_button" node closes it.
 */
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Albums.Common.Layout.Crafting.Views
{
    internal class YouAlmostTherePopup : Popup<Unit>, IYouAlmostTherePopup
    {
        private readonly AbstractTextRendererNode _content;

        public YouAlmostTherePopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            var closeButton = rootNode.FindById<ButtonNode>("play_button");
            HandleCloseButton(closeButton);
            // The Enter key closes the popup only when the keyboard settings enable it.
            closeButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);

            _content = rootNode.FindById<AbstractTextRendererNode>("tf_content");
        }

        /// <summary>
        /// Write-only, and the number is shown as plain text, so 3 displays as "3".
        /// </summary>
        public int MissingRarity { set => _content.SetText(value.ToString()); }
    }
}

/*
 * A gift center tooltip that shows one friend's restriction description and full name. The two
 * text nodes are found in the supplied node tree, and the whole root node's bounds are used for
 * placement.
 */
using BB.Assets;
using BB.Features.GiftCenter.Models;
using BB.Features.GiftCenter.Views;
using BB.MonosyneExt;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.GiftCenter {
    public class ChefGiftCenterTooltip: OneWayTooltip, IGiftCenterTooltip {
        private readonly AbstractTextRendererNode _textNode;
        private readonly AbstractTextRendererNode _nameNode;
        public ChefGiftCenterTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager): base(rootNode, contentManager, inputManager) {
            _textNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_text");
            _nameNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_name");
        }

        /// <summary>
        /// Both texts are overwritten on each call, so a reused tooltip shows only the latest
        /// friend.
        /// </summary>
        public void SetFriend(FriendViewModel friendViewModel) {
            _textNode.SetText(friendViewModel.RestrictionDescription);
            _nameNode.SetText(friendViewModel.FullName);
        }

        /// <summary>
        /// Positioning uses the bounds of the entire root node, not of a single child.
        /// </summary>
        protected override Rectangle GetBoundingRect() => _rootNode.BoundingRect;
    }
}

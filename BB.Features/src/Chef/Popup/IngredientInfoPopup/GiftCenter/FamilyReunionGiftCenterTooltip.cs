/*
 * Gift center tooltip that also shows the friend's full name in the "tf_name" text node.
 */
using BB.Features.GiftCenter.Models;
using BB.MonosyneExt;
using BB.UI;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.GiftCenter
{
    internal class FamilyReunionGiftCenterTooltip : ChefGiftCenterTooltip
    {
        private readonly AbstractTextRendererNode _nameNode;

        public FamilyReunionGiftCenterTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, 
            InputManager inputManager) : base(rootNode, contentManager, inputManager) =>
                _nameNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_name");

        public override void SetFriend(FriendViewModel friendViewModel)
        {
            // The base class sets its own fields first, then the name is written.
            base.SetFriend(friendViewModel);
            _nameNode.SetText(friendViewModel.FullName);
        }
    }
}

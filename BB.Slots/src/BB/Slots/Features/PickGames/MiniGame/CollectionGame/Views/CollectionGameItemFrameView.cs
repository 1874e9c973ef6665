/*
 * Wraps a collection frame object loaded from the mini-game package. The constructor finds the
 * item container and the label node once. Later calls report the container's bounding size, place
 * a remote item view inside the container, and switch the label between its shown and default
 * states.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Inventory.CollectionItems.Views;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Views;
using BB.Slots.Features.Common.Views;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.MiniGame.CollectionGame.Views
{
    /// <summary>
    /// The attribute ties the class to the scene object it is built from.
    /// </summary>
    [SlotResource(SlotPackages.MiniGame, "collection_frame.object")]
    internal class CollectionGameItemFrameView: SlotViewBase, ICollectionGameItemFrameView
    {
        private readonly ContainerNode _itemContainer;
        private readonly ControlNode _newLabel;

        public CollectionGameItemFrameView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
        {
            _itemContainer = root.FindById<ContainerNode>("item_container");
            _newLabel = root.FindById<ControlNode>("label");
        }

        public Size Size => _itemContainer.BoundingRect.Size();

        public void AddItem(RemoteResourceNode<ICollectionItemView> item)
        {
            _itemContainer.AddChild(item);
        }
        
        public void ToggleNewLabel(bool isEnabled)
        {
            _newLabel.ToState(isEnabled ? "show" : "default");
        }
    }
}

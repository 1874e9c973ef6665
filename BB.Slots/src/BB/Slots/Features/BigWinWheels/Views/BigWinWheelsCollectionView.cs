/*
 * Gives access to the nodes of a loaded collection scene and finds each item node by a numeric id.
 */
using BB.Assets;
using BB.Slots;
using BB.Slots.Common.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.BigWinWheels.Views
{
    [SlotResource(SlotPackages.Collection, "collection.object", -1)]
    public class BigWinWheelsCollectionView : SlotViewBase, IBigWinWheelsCollectionView
    {
        public BigWinWheelsCollectionView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager) { }

        public AbstractNode GetCollectionItem(int id)
        {
            // The node id is built from the number, so id 3 looks up "item_3".
            return Content.FindById<AbstractNode>($"item_{id}");
        }
    }
}

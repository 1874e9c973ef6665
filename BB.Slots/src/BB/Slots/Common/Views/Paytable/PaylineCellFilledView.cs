/*
 * Wraps the filled payline cell scene and exposes its size as CellSize.
 */
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views.Paytable
{
    [SlotResource(SlotPackages.Popups, "payline_cell_filled.object")]
    public class PaylineCellFilledView: SlotViewBase, IPaylineCellFilledView
    {
        public PaylineCellFilledView(ContainerNode root, IHierarchicContentManager contentManager) 
            : base(root, contentManager)
        {
            // The size comes from the first child's bounding rectangle, so the scene root needs at
            // least one child. The value is fixed at construction.
            CellSize = root.Children[0].BoundingRect.Size();
        }

        public Monosyne.Size CellSize { get; }
    }
}

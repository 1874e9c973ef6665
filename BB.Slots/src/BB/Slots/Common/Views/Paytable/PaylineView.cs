/*
 * Wraps one payline row scene. A text node shows the payline number, and a placeholder container
 * receives the cell views, each at a position chosen by the caller.
 */
using System.Globalization;
using BB;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views.Paytable
{
    [SlotResource(SlotPackages.Popups, "payline.object")]
    public class PaylineView: SlotViewBase, IPaylineView
    {
        private readonly ContainerNode _container;
        private readonly AbstractTextRendererNode _number;

        public Monosyne.Size PaylineSize
        {
            get
            {
                // The size is computed on every access instead of being stored.
                return Content.BoundingRect.Size();
            }
        }
        
        public PaylineView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
        {
            _number = root.FindById<AbstractTextRendererNode>("txt_payline");
            _container = root.FindById<ContainerNode>("cell_grid_placeholder");
        }

        public void SetPaylineNumber(int number)
        {
            // Invariant culture keeps the number as plain digits whatever the device's locale.
            _number.SetText(number.ToString(CultureInfo.InvariantCulture));
        }

        public void AddPaylineCell(IContentView cell, Vector2D position)
        {
            // The cell is parented under cell_grid_placeholder first, and its content's position
            // is set afterwards to the caller's coordinates.
            _container.AddChild(cell);
            cell.Content.TransformModel.Position = position;
        }
    }
}

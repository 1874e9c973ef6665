/*
 * Builds a fixed-size table node for the collection item grid. Every cell uses the given item
 * width and height, and the table takes its items from whatever data model is assigned through
 * Model.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Inventory.CollectionItems.Models;
using Monosyne;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.MVC;

namespace BB.Features.Inventory.CollectionItems.Views
{
    public class CollectionItemsView : ContentViewBase, ICollectionItemsView
    {
        private readonly TableNode _tableNode;

        public CollectionItemsView(Game game,IDataViewBinding binding, int width, int height, int itemWidth, int itemHeight)
        {

            // SizeMode.Fixed keeps the table at the given width and height.
            _tableNode = new TableNode(game, binding, 0)
            {
                SizeMode = SizeMode.Fixed,
                BoundingRect = new Rectangle(new Size(width, height)),
                DefaultColumnWidth = itemWidth,
                DefaultRowHeight = itemHeight
            };
        }

        public Size DefaultViewItemSize => new Size(_tableNode.DefaultColumnWidth, _tableNode.DefaultRowHeight);

        public override ContainerNode Content => _tableNode;

        /// <summary>
        /// Asks the table which indexes are visible each time it is read.
        /// </summary>
        public List<VisualIndex> VisualIndexes => _tableNode.VisibleIndexes();

        /// <summary>
        /// Write-only; the table's data model can be swapped, and it is never read back here.
        /// </summary>
        public CollectionItemsTableModel Model
        {
            set { _tableNode.DataModel = value; }
        }
    }
}

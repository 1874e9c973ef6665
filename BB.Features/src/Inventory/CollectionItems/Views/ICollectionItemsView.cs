/*
 * A content view given its CollectionItemsTableModel through a write-only setter, exposing a
 * VisualIndex list and a default item Size.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Inventory.CollectionItems.Models;
using Monosyne;
using Monosyne.MVC;

namespace BB.Features.Inventory.CollectionItems.Views
{
    public interface ICollectionItemsView : IContentView
    {
        CollectionItemsTableModel Model { set; }
        List<VisualIndex> VisualIndexes { get; }
        Size DefaultViewItemSize { get; }
    }
}

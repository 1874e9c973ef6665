/*
 * Builds a scroll row from a scene node that exposes the node's layers and bounding size but shows
 * no data.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Common.DatePicker.Models;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;

namespace BB.Features.Common.DatePicker.Views
{
    /// <summary>
    /// Blank scroll row that only takes up space; SetData does nothing.
    /// </summary>
    internal class DatePickerPaddingView : UiControl, IDataView<DatePickerPaddingViewModel>, IScrollItem
    {
        public DatePickerPaddingView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The layers extracted from the root node are exposed unchanged through Views.
            rootNode.ExtractLayersForScrollItem(out var allLayers);
            Views = allLayers;
            // ItemSize is read once here and is get-only, so later changes to the node's bounds do
            // not change the row size.
            ItemSize = _rootNode.BoundingRect.Size();
        }

        public IReadOnlyList<GameComponent> Views { get; }

        public Size ItemSize { get; }

        public void SetData(DatePickerPaddingViewModel model, int tag = 0)
        {
            
        }
    }
}

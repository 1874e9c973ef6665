/*
 * A single number row in a date picker column. The constructor finds the value text and the state
 * holder under the root node, and it captures the layers and size that the scroll list uses for
 * this row. SetData writes the number and switches the row between its default and grayed-out
 * states.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Common.DatePicker.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Common.DatePicker.Views
{
    internal class DatePickerItemView : UiControl, IDataView<DatePickerItemViewModel>, IScrollItem
    {
        private const string ValueTextId = "num_txt";
        private const string ItemStates = "item_states";
        private const string DefaultState = "default";
        private const string GrayoutState = "grayout";

        private readonly IControlComponentHolder _itemStates;
        private readonly AbstractTextRendererNode _valueText;

        public DatePickerItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _valueText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>(ValueTextId);
            rootNode.ExtractLayersForScrollItem(out var allLayers);
            Views = allLayers;
            // Read once from the root node's bounds when the view is built, since the property has
            // no setter.
            ItemSize = _rootNode.BoundingRect.Size();
            _itemStates = rootNode.FindByIdAndVerify<IControlComponentHolder>(ItemStates);
        }

        public void SetData(DatePickerItemViewModel viewModel, int tag = 0)
        {
            _valueText.SetText(viewModel.Value.ToString());
            // An unavailable value is still shown, only in the grayout state.
            _itemStates.ToState(viewModel.IsAvailable ? DefaultState : GrayoutState);
        }


        public IReadOnlyList<GameComponent> Views { get; }

        public Size ItemSize { get; }
    }
}

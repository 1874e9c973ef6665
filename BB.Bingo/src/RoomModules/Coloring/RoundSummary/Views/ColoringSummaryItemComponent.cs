/*
 * Binds one coloring item model to a summary entry. It writes the amount as comma-separated text
 * and switches the entry's visual state to match the item type.
 */
using System;
using BB.Bingo.RoomModules.Coloring.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Coloring.RoundSummary.Views
{
    internal class ColoringSummaryItemComponent
    {
        private readonly AbstractTextRendererNode _itemTextNode;
        private readonly IControlComponentHolder _itemStates;

        public ColoringSummaryItemComponent(AbstractNode rootNode)
        {
            _itemTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_value");
            _itemStates = rootNode.FindById<IControlComponentHolder>("item_states");
        }

        public void SetupItem(ColoringItemModel itemModel)
        {
            _itemTextNode.SetText(itemModel.Amount.ToCommaSeparatedString());
            // The state name is "item_" followed by the type formatted as a decimal number. For
            // example, a type whose value is 2 selects "item_2".
            _itemStates.ToState($"item_{itemModel.Type:D}");
        }
    }
}

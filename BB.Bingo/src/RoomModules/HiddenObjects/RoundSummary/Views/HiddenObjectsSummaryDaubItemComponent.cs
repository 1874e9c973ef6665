/*
 * Wraps one item node of the summary. It finds the value text and state holder by id, then
 * SetupItem writes the amount and picks a state named after the item type's numeric value.
 */
using BB.Bingo.RoomModules.HiddenObjects.Common;
using BB.Bingo.RoomModules.HiddenObjects.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HiddenObjects.RoundSummary.Views
{
    internal class HiddenObjectsSummaryDaubItemComponent
    {
        private readonly AbstractTextRendererNode _itemTextNode;
        private readonly IControlComponentHolder _itemStates;

        public HiddenObjectsSummaryDaubItemComponent(AbstractNode rootNode)
        {
            _itemTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_value");
            _itemStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item_states");
        }

        public void SetupItem(HiddenObjectsItemModel itemModel)
        {
            _itemTextNode.SetText(itemModel.Amount.ToCommaSeparatedString());
            // An item type whose underlying value is 3 selects state "item_3", so the scene needs
            // a state for every type value.
            _itemStates.ToState($"item_{(int)itemModel.ItemType}");
        }
    }
}

/*
 * Binds one item slot of the summary view: an amount text node and a state holder chosen by item
 * type.
 */
using BB.Bingo.RoomModules.PickCrab.RoundSummary.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.PickCrab.RoundSummary.Views
{
    internal class PickCrabItemComponent
    {
        private readonly AbstractTextRendererNode _itemsAmountNode;
        
        private readonly IControlComponentHolder _itemStates;

        public PickCrabItemComponent(ContainerNode rootNode)
        {
            _itemsAmountNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_value");
            _itemStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item_states");
        }

        public void SetItem(PickCrabItemsModel itemModel)
        {
            _itemsAmountNode.SetText(itemModel.Amount.ToCommaSeparatedString());
            // The "D" format writes the type as its decimal value, so a type whose value is 2
            // switches to state "item_2".
            _itemStates.ToState($"item_{itemModel.Type:D}");
        }
    }
}

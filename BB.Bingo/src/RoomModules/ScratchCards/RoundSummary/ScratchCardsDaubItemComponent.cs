/*
 * Binds one item slot of the scratch-card round summary to its data. The constructor looks up the
 * value text and the state holder under the given root and verifies that both exist. SetupItem
 * then writes the comma-formatted amount and switches the slot to a state named after the item
 * type.
 */
using BB.Features.ScratchCards.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ScratchCards.RoundSummary
{
    internal class ScratchCardsDaubItemComponent
    {
        private readonly AbstractTextRendererNode _itemTextNode;
        private readonly IControlComponentHolder _itemStates;

        public ScratchCardsDaubItemComponent(AbstractNode rootNode)
        {
            _itemTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_value").VerifyElementNotNull("tf_value");
            _itemStates = rootNode.FindById<IControlComponentHolder>("item_states").VerifyElementNotNull("item_states");
        }

        public void SetupItem(ScratchCardsItemsModel itemModel)
        {
            _itemTextNode.SetText(itemModel.Amount.ToCommaSeparatedString());
            // The state name comes from the enum's integer value, so a type with value 3 selects
            // "item_3". The layout needs one such state for each type value.
            _itemStates.ToState($"item_{(int) itemModel.Type:D}");
        }
    }
}

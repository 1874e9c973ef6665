/*
 * Drives one item icon in the dice meta summary. It looks up the icon's state holder and amount
 * text under the given node, and SetItem switches the icon to the look for an item type and shows
 * its count.
 */
using System;
using System.Collections.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.DiceMeta.RoundSummary.Views
{
    internal class DiceMetaItemIconComponent : IDiceMetaItemIconComponent
    {
        private readonly Dictionary<DiceMetaItemType, Action> _stateMap;
        private readonly AbstractTextRendererNode _textNode;

        public DiceMetaItemIconComponent(AbstractNode itemRootNode)
        {
            IControlComponentHolder itemStates = itemRootNode.FindByIdAndVerify<IControlComponentHolder>("item_states");
            // Each item type maps to a state named item_1 to item_4; a type outside these four
            // makes SetItem throw KeyNotFoundException.
            _stateMap = new Dictionary<DiceMetaItemType, Action>
            {
                [DiceMetaItemType.Normal] = () => itemStates.ToState("item_1"),
                [DiceMetaItemType.Big] = () => itemStates.ToState("item_2"),
                [DiceMetaItemType.Super] = () => itemStates.ToState("item_3"),
                [DiceMetaItemType.Mega] = () => itemStates.ToState("item_4")
            };
            _textNode = itemRootNode.FindByIdAndVerify<AbstractTextRendererNode>("item_amount");
        }

        public void SetItem(DiceMetaItemType itemType, int amount)
        {
            _stateMap[itemType]();
            // The amount is shown with comma separators.
            _textNode.SetText(amount.ToCommaSeparatedString());
        }
    }
}

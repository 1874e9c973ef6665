/*
 * Shows one craft item slot: the constructor ties each item kind to a named state of the slot's
 * node and finds its value text, and SetItem switches that state and writes the amount.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.RoomModules.Craft.Common.Models;
using BB.Features.Craft.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Craft.RoundSummary.Views
{
    public class CraftItemIconComponent
    {
        // for each item type - the relevant node state
        private readonly Dictionary<CraftItemType, Action> _stateMap;

        // text node to set value
        private readonly AbstractTextRendererNode _textNode;

        public CraftItemIconComponent(ControlNode itemRootNode)
        {
            // A kind missing from this map makes SetItem throw on the dictionary indexer.
            _stateMap = new Dictionary<CraftItemType, Action>
            {
                [CraftItemType.Normal] = () => itemRootNode.ToState("normal"),
                [CraftItemType.Big] = () => itemRootNode.ToState("big"),
                [CraftItemType.Super] = () => itemRootNode.ToState("super"),
                [CraftItemType.Mega] = () => itemRootNode.ToState("mega")
            };
            _textNode = itemRootNode.FindById<AbstractTextRendererNode>("item_value");
        }

        /// <summary>
        /// For example, a Big item with amount 1500 switches the node to "big" and writes 1500 in
        /// comma-separated form.
        /// </summary>
        public void SetItem(CraftItemModel model)
        {
            // set item state
            _stateMap[model.Type]();

            // set item value
            _textNode.SetText(model.Amount.ToCommaSeparatedString());
        }
    }
}

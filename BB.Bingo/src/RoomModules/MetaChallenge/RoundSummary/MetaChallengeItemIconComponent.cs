/*
 * Shows one meta challenge reward item. The item's type picks a named state on the item's node,
 * and its amount is written with comma separators. MetaChallengeProgressItemModel is the read-only
 * pair of amount and type that the summary factory builds and the summary view passes in here.
 */
using System;
using System.Collections.Generic;
using BB.Features.MetaChallenge.Common.Communication.Model;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.MetaChallenge.RoundSummary
{
    internal class MetaChallengeItemIconComponent
    {
        private readonly Dictionary<MetaChallengeItemType, Action> _stateMap;
        private readonly AbstractTextRendererNode _textNode;

        public MetaChallengeItemIconComponent(ControlNode itemRootNode)
        {
            // Only these four item types have a state. For any other type, the indexer in SetItem
            // throws KeyNotFoundException.
            _stateMap = new Dictionary<MetaChallengeItemType, Action>
            {
                [MetaChallengeItemType.Medium] = () => itemRootNode.ToState("normal"),
                [MetaChallengeItemType.Big] = () => itemRootNode.ToState("big"),
                [MetaChallengeItemType.Super] = () => itemRootNode.ToState("super"),
                [MetaChallengeItemType.Mega] = () => itemRootNode.ToState("mega"),
            };
            // The amount text node is looked up once, inside the item node passed in, and reused
            // by every SetItem call.
            _textNode = itemRootNode.FindById<AbstractTextRendererNode>("item_value");
        }

        public void SetItem(MetaChallengeProgressItemModel model)
        {
            // Switches the node state before the text is set. For example, Big with amount 1500
            // shows the "big" state and the text "1,500".
            _stateMap[model.Type]();
            _textNode.SetText(model.Amount.ToCommaSeparatedString());
        }
    }

    public class MetaChallengeProgressItemModel
    {
        public readonly int Amount;
        public readonly MetaChallengeItemType Type;

        public MetaChallengeProgressItemModel(int amount, MetaChallengeItemType type)
        {
            Amount = amount;
            Type = type;
        }
    }
}

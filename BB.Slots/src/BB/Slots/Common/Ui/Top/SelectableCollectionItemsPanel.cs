/*
 * A collection panel whose item nodes are buttons; clicking one raises ItemSelected with the item
 * bound to that node. The constructor hooks consecutive buttons "item_0", "item_1" and on, until
 * the first id that is missing or is not a button. Buttons are therefore wired before any
 * collection is assigned, and a click on a node with no item does nothing. ToggleItem puts the
 * button in state "up" when uncovered and "up_2" otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Collections;
using BB.Features.Rewards;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Ui.Top
{
    public class SelectableCollectionItemsPanel : AbstractCollectionItemsPanel
    {
        public event Action<CollectionItem> ItemSelected = (a) => { };

        public SelectableCollectionItemsPanel(ContainerNode panelNode, IRewardViewFactory rewardViewFactory) : base(panelNode, rewardViewFactory)
        {
            SubscribeButtons();
        }

        private void SubscribeButtons()
        {
            var i = 0;
            while (true)
            {
                // The id pattern here is fixed and does not follow ItemNameFormat.
                if (PanelNode.FindById<ContainerNode>(string.Format("item_{0}", i)) is AbstractButtonNode buttonNode)
                {
                    // buttonNode is new on each pass, so each handler captures its own button.
                    buttonNode.Clicked += () => InvokeSelected(buttonNode);
                }
                else
                {
                    break;
                }
                i++;
            }
        }

        private void InvokeSelected(ContainerNode node)
        {
            var item = NodesByItems.FirstOrDefault(n=>n.Value == node);

            // FirstOrDefault returns a pair with null key and value when no item is bound to the
            // node, so such clicks are dropped.
            if (!item.Equals(default(KeyValuePair<CollectionItem, ContainerNode>)))
            {
                ItemSelected(item.Key);
            }
        }

        protected override void ToggleItem(CollectionItem item, bool isUncovered, bool isInitial)
        {
            // Assumes every bound node is a ButtonNode.
            if (NodesByItems.ContainsKey(item))
            {
                ((ButtonNode) NodesByItems[item]).ToState(isUncovered ? "up" : "up_2");
            }
        }
    }
}

/*
 * Binds collection items to numbered child nodes of a panel and lets a subclass draw each node as
 * covered or uncovered. AssignCollection walks the items in order and looks up node "item_{i}" for
 * index i. It adds a reward image sized to that node's container, records the pair in NodesByItems
 * and calls ToggleItem with the initial flag set. UncoverItems and ResetItems then act only on
 * items already paired, matched by Id, so AssignCollection has to run first or both do nothing.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui
{
    public abstract class AbstractCollectionItemsPanel
    {
        /// <summary>
        /// Filled only by AssignCollection; subclasses read it to find the node shown for an item.
        /// </summary>
        protected readonly Dictionary<CollectionItem, ContainerNode> NodesByItems;
        protected readonly IRewardViewFactory RewardViewFactory;
        protected readonly ContainerNode PanelNode;

        protected AbstractCollectionItemsPanel(ContainerNode panelNode, IRewardViewFactory rewardViewFactory)
        {
            PanelNode = panelNode;
            RewardViewFactory = rewardViewFactory;
            NodesByItems = new Dictionary<CollectionItem, ContainerNode>();
        }

        /// <summary>
        /// Index 0 gives "item_0"; subclasses may override the pattern.
        /// </summary>
        protected virtual string ItemNameFormat => "item_{0}";

        /// <summary>
        /// isInitial is true when a node is first bound or reset, and false when UncoverItems
        /// reveals it.
        /// </summary>
        protected abstract void ToggleItem(CollectionItem item, bool isUncovered, bool isInitial);

        public void AssignCollection(IReadOnlyList<CollectionItem> collectionItems)
        {
            for (var i = 0; i < collectionItems.Count; i++)
            {
                var item = collectionItems[i];

                // An item already paired with a non-null node is skipped, so calling
                // AssignCollection again adds no second icon.
                if (!NodesByItems.TryGetValue(item, out var oldNode) || oldNode == null)
                {
                    // The list index picks the node, not the item Id: the third item goes to
                    // "item_2".
                    var newNode = PanelNode.FindById<ContainerNode>(string.Format(ItemNameFormat, i));

                    // the panel may hold fewer item nodes than there are items,
                    // so the remaining items are excluded
                    if (newNode == null)
                    {
                        // Later items are not tried even if a higher-numbered node exists.
                        break;
                    }

                    ConfigureNode(newNode, item);

                    NodesByItems[item] = newNode;
                    ToggleItem(item, item.IsCollected, true);
                }
            }
        }

        public void UncoverItems(params int[] itemIds)
        {
            foreach (var kvp in NodesByItems)
            {
                // Ids that match no bound item are ignored, and an empty array changes nothing.
                if (Array.Exists(itemIds, (i => i == kvp.Key.Id)))
                {
                    ToggleItem(kvp.Key, true, false);
                }
            }
        }

        public void ResetItems(params int[] itemIds)
        {
            foreach (var kvp in NodesByItems)
            {
                if (Array.Exists(itemIds, i => i == kvp.Key.Id))
                {
                    // Restores the look from IsCollected with isInitial true, as on first
                    // assignment.
                    ToggleItem(kvp.Key, kvp.Key.IsCollected, true);
                }
            }
        }

        private void ConfigureNode(ContainerNode itemNode, CollectionItem item)
        {
            // Uses "item_container" under "placeholder_states" when that node exists, otherwise
            // directly under the item node.
            var container = (itemNode.FindById<ControlNode>("placeholder_states") ?? itemNode).FindById<ContainerNode>("item_container");

            // The icon takes the container's bounding size.
            var iconView = RewardViewFactory.Create(RewardType.Image, new Options { Id = item.Id, Size = container.BoundingRect.Size()});

            container.AddChild(iconView);
        }
    }
}

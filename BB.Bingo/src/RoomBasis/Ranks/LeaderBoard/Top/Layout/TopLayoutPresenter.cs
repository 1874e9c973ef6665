/*
 * Keeps an ordered, height-limited column of top-panel items inside a layout group node. A new
 * item goes in either as its own view or as a same-sized placeholder node that only reserves
 * space. If the column lacks room, items the removable-items strategy offers are evicted until the
 * new item's height fits. If even evicting all of them is not enough, nothing changes and the call
 * returns false. After each insertion the sorting strategy decides the item's position. Every
 * child is wrapped in a fixed-size layout element, and evicted or removed items are reported
 * through `OnItemsRemoved`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Logging;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Layouts;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Utils;
using XLog;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout
{
    class TopLayoutPresenter : ITopLayoutPresenter
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("TopLayoutPresenter", LogCategory.Bingo);
        
        private readonly AbstractLayoutGroupNode _topListLayoutNode;
        private readonly ITopRankPanelSortingStrategy _sortingStrategy;
        private readonly ITopLayoutRemovableItemsStrategy _layoutRemovableItemsStrategy;

        /// <summary>
        /// Replaced by the sorted list the strategy returns after each insertion.
        /// </summary>
        private List<RankPanelItemModel> _layoutItems = new List<RankPanelItemModel>();
        /// <summary>
        /// Placeholder created by the latest space allocation; `TryRemoveSpace` falls back to it
        /// when an item has no entry in `_itemSpaceNodes`.
        /// </summary>
        private RenderStatesNode _itemSpaceNode;
        private readonly Dictionary<RankPanelItemModel, RenderStatesNode> _itemSpaceNodes = new Dictionary<RankPanelItemModel, RenderStatesNode>();

        /// <summary>
        /// Starts with an empty handler, so `Invoke` works even with no subscribers.
        /// </summary>
        public event Action<IReadOnlyList<RankPanelItemModel>> OnItemsRemoved = _ => { };
        /// <summary>
        /// A new list is built on each access, taken from each item's view content.
        /// </summary>
        public IReadOnlyList<AbstractNode> LayoutNodes => _layoutItems.Select(s => s.View.Content).ToList(_layoutItems.Count);
        public IReadOnlyList<RankPanelItemModel> LayoutItems => _layoutItems;

        public TopLayoutPresenter(
            AbstractLayoutGroupNode topListLayoutNode, 
            ITopRankPanelSortingStrategy sortingStrategy,
            ITopLayoutRemovableItemsStrategy layoutRemovableItemsStrategy)
        {
            _topListLayoutNode = topListLayoutNode;
            _sortingStrategy = sortingStrategy;
            _layoutRemovableItemsStrategy = layoutRemovableItemsStrategy;
        }

        public bool TryAddItem(RankPanelItemModel itemModel)
        {
            Log.Info("Trying to add item to top layout panel");

            if (!TryGetItemsToRemove(itemModel, out var itemsToRemove))
            {
                Log.Info("Adding failed");
                return false;
            }
            
            // The index is read after sorting, so the new element goes where the strategy ordered
            // it.
            _layoutItems.Add(itemModel);
            _layoutItems = _sortingStrategy.Sort(_layoutItems);
            
            var index = _layoutItems.IndexOf(itemModel);
            var layoutElementNode = WrapWithBoundsLayoutElementNode(itemModel.View);
            
            _topListLayoutNode.InsertLayoutElementAsChild(index, layoutElementNode);
            // Only a real view is owned by the layout node; the space path below inserts a
            // placeholder without taking ownership.
            _topListLayoutNode.AddOwnership(itemModel.View);
            
            // Evicted items are removed only after insertion succeeds, because
            // `TryGetItemsToRemove` only computes the list.
            itemsToRemove.ForEach(RemoveRankViewFromTopPanel);

            if (itemsToRemove.Any())
            {
                OnItemsRemoved.Invoke(itemsToRemove);
            }

            return true;
        }

        public bool TrySpaceAllocationForItem(RankPanelItemModel itemModel)
        {
            Log.Info("Trying to space allocation to top layout panel");
            
            if (!TryGetItemsToRemove(itemModel, out var itemsToRemove))
            {
                Log.Info("Allocation failed");
                return false;
            }

            _layoutItems.Add(itemModel);
            _layoutItems = _sortingStrategy.Sort(_layoutItems);
            
            var index = _layoutItems.IndexOf(itemModel);

            // Each reserved node is remembered per item, so TryRemoveSpace removes the item's own one.
            _itemSpaceNode = new RenderStatesNode(itemModel.View.Content.Game)
            {
                BoundingRect = itemModel.View.Content.BoundingRect
            };
            _itemSpaceNodes[itemModel] = _itemSpaceNode;
            
            var layoutElementNode = WrapWithBoundsLayoutElementNode(_itemSpaceNode);
            
            _topListLayoutNode.InsertLayoutElementAsChild(index, layoutElementNode);
            
            itemsToRemove.ForEach(RemoveRankViewFromTopPanel);

            if (itemsToRemove.Any())
            {
                OnItemsRemoved.Invoke(itemsToRemove);
            }
            
            return true;
        }

        public bool TryRemoveItem(RankPanelItemModel itemModel)
        {
            if (_layoutItems.IndexOf(itemModel) < 0)
            {
                return false;
            }
            
            RemoveRankViewFromTopPanel(itemModel);

            OnItemsRemoved.Invoke(new[] {itemModel});

            return true;
        }

        public bool TryRemoveSpace(RankPanelItemModel itemModel)
        {
            if (_layoutItems.IndexOf(itemModel) < 0)
            {
                return false;
            }

            // Falls back to the last created placeholder when the item has no recorded one.
            var spaceNode = _itemSpaceNodes.TryGetValue(itemModel, out var itemSpaceNode) ? itemSpaceNode : _itemSpaceNode;
            RemoveSpaceFromTopPanel(spaceNode, itemModel);
            
            OnItemsRemoved.Invoke(new[] {itemModel});

            return true;
        }

        private static BoundsLayoutElementNode WrapWithBoundsLayoutElementNode(IContentView view)
        {
            return WrapWithBoundsLayoutElementNode(view.Content);
        }

        /// <summary>
        /// The preferred size is fixed to the node's current bounds with no stretching, so the
        /// layout keeps each item at its own size.
        /// </summary>
        private static BoundsLayoutElementNode WrapWithBoundsLayoutElementNode(AbstractNode node)
        {
            var layoutElement = new BoundsLayoutElementNode(node.Game)
            {
                LayoutElement =
                {
                    PrefferedSize = node.BoundingRect.Size(),
                    PrefferedFromReal = true,
                    StretchMode = StretchMode.None
                },
                BoundingRect = node.BoundingRect,
            };
                
            layoutElement.SetContentAsChild(node);
            
            return layoutElement;
        }

        /// <summary>
        /// Free height is the container's height minus the heights of the current items. Removable
        /// items are taken from the end of the list until the new item fits. Example: container
        /// 300, items 100 and 150, so 50 is free; a new item of 120 with removables [A 100, B 150]
        /// takes B first, free becomes 200, and it fits.
        /// </summary>
        private bool TryGetItemsToRemove(RankPanelItemModel itemModel,
            out IReadOnlyList<RankPanelItemModel> readonlyItemsToRemove)
        {
            var allocationSize = _topListLayoutNode.BoundingRect.Height -
                                 LayoutNodes.Sum(s => s.BoundingRect.Height);

            var itemsToRemove = new List<RankPanelItemModel>();
            var removableItems = _layoutRemovableItemsStrategy.GetRemovableItems(_layoutItems, itemModel);

            for (var i = removableItems.Count - 1; allocationSize < itemModel.View.Content.BoundingRect.Height && i >= 0; i--)
            {
                var itemToRemove = removableItems[i];
                itemsToRemove.Add(itemToRemove);
                allocationSize += itemToRemove.View.Content.BoundingRect.Height;
            }

            readonlyItemsToRemove = itemsToRemove;

            // Returns false when even removing every removable item leaves too little height; the
            // caller then changes nothing.
            return allocationSize >= itemModel.View.Content.BoundingRect.Height;
        }

        /// <summary>
        /// Items added as placeholders are removed through their placeholder node; for real views,
        /// the view is detached before its wrapper is removed with Dispose mode.
        /// </summary>
        private void RemoveRankViewFromTopPanel(RankPanelItemModel model)
        {
            if (_itemSpaceNodes.TryGetValue(model, out var spaceNode))
            {
                RemoveSpaceFromTopPanel(spaceNode, model);
                return;
            }

            var parent = model.View.Content.Parent;
            
            model.View.RemoveFromParent();
            _layoutItems.Remove(model);
            
            parent.RemoveFromParent(ComponentRemoveMode.Dispose);
        }
        
        private void RemoveSpaceFromTopPanel(AbstractNode node, RankPanelItemModel model)
        {
            // The node's parent is the wrapper created for it, so disposing the wrapper removes
            // the placeholder together with it.
            node.Parent.RemoveFromParent(ComponentRemoveMode.Dispose);
            _layoutItems.Remove(model);
            _itemSpaceNodes.Remove(model);
        }
    }
}

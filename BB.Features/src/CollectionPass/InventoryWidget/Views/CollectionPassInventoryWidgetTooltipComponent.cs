/*
 * Holds the pass tooltip: a TooltipComponent opens and closes the "collection_pass_tooltip" node,
 * and a scroll area stacks the item views inside "item_container". SetTooltipViews replaces any
 * earlier list, wraps each view in a layout element, and sums the heights to size the scrollable
 * content. It also picks the "item_count" state from the number of items. Hiding scrolls back to
 * the top and stops the item countdowns. This component disposes the item views it holds, both
 * when they are replaced and in Dispose.
 */
using System.Collections.Generic;
using BB.Features.Views.Components;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using BB.UI;
using BB.MonosyneExt;
using Monosyne.Components;

namespace BB.Features.CollectionPass.InventoryWidget.Views
{
    public class CollectionPassInventoryWidgetTooltipComponent : ICollectionPassInventoryWidgetTooltipComponent
    {
        private readonly IControlComponentHolder _itemCountStates;
        private readonly ContainerNode _tooltipContainer;
        private readonly ContainerNode _itemContainer;
        private readonly AbstractScrollBarNode _scrollBar;
        private readonly AbstractButtonNode _collectionPassButton;
        private readonly AbstractButtonNode _collectionPassRulesButton;
        private readonly ITooltipComponent _tooltipComponent;

        private VerticalLayoutGroupNode _layoutGroupNode;
        private ScrollAreaNode _scrollAreaNode;
        private IReadOnlyList<ICollectionPassInventoryTooltipItemView> _inventoryTooltipItemViews;
        /// <summary>
        /// This flag is changed only by the tooltip's Shown and Hidden events, never by Toggle
        /// itself, so Toggle's choice depends on those events having fired.
        /// </summary>
        private bool _isShown;

        public CollectionPassInventoryWidgetTooltipComponent(InputManager inputManager, AbstractNode rootNode)
        {
            _itemContainer = rootNode.FindByIdAndVerify<ContainerNode>("item_container");
            _tooltipContainer = rootNode.FindByIdAndVerify<ContainerNode>("item_count");
            _itemCountStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item_count");
            _scrollBar = rootNode.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar");
            _collectionPassRulesButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("collection_pass_rules_btn");
            _collectionPassButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("collection_pass_btn");
            // The two predicates below are passed in to filter touch and wheel input, and "show"
            // and "hide" are the state names given to the tooltip.
            _tooltipComponent = new TooltipComponent(inputManager, _tooltipContainer, rootNode.FindByIdAndVerify<ControlNode>("collection_pass_tooltip"), IsTouchAllowed, IsWheelAllowed, null, false, "show", "hide", false);
            _tooltipComponent.Shown += () => _isShown = true;
            _tooltipComponent.Hidden += OnHidden;
            InitScrollNode();
        }

        public bool IsShown => _isShown;

        public void Toggle()
        {
            if (_isShown)
            {
                _tooltipComponent.Hide();
            }
            else
            {
                _tooltipComponent.Show();
            }
        }

        public void SetTooltipViews(IReadOnlyList<ICollectionPassInventoryTooltipItemView> itemViews, int maxTooltipSize)
        {
            // Old views are disposed before the new list is stored; on the first call the list is
            // null and this step is skipped.
            if (_inventoryTooltipItemViews.IsNullOrEmpty() is false)
            {
                ClearTooltipList();
            }

            _inventoryTooltipItemViews = itemViews;
            var height = 0;
            // Content height is the sum of the item heights; for example, three items 40 high give
            // 120.
            foreach (var itemView in _inventoryTooltipItemViews)
            {
                var layoutNode = new BoundsLayoutElementNode(_layoutGroupNode.Game);
                layoutNode.SetContentAsChild(itemView.Content);
                height += itemView.Content.BoundingRect.Height;
                _layoutGroupNode.AddLayoutElementAsChild(layoutNode);
            }

            var itemCount = _inventoryTooltipItemViews.Count;

            // Example: with maxTooltipSize 4, three items select state "3", and five items select
            // "scroll".
            _itemCountStates.ToState(itemCount > maxTooltipSize ? "scroll" : $"{itemCount}");
            // Width comes from the item container and height from the summed items, so the
            // touchable area and the scroll content cover the same list.
            _scrollAreaNode.TouchableArea = new Rectangle(new Size(_itemContainer.BoundingRect.Size().Width, height));
            _scrollAreaNode.ContentSize = new Size(_itemContainer.BoundingRect.Size().Width, height);
        }

        public void Dispose()
        {
            ClearTooltipList();
            _tooltipComponent.Dispose();
        }

        private bool IsTouchAllowed(Point touchPoint)
        {
            // Returns false for a point on the collection-pass button or inside the tooltip
            // container, and true for any other point.
            return _collectionPassButton.IsInPoint(touchPoint) is false && _tooltipContainer.IsInPoint(touchPoint, _tooltipContainer.BoundingRect) is false;
        }

        private bool IsWheelAllowed(Point touchPoint)
        {
            return _tooltipContainer.IsInPoint(touchPoint, _tooltipContainer.BoundingRect) is false;
        }

        private void ClearTooltipList()
        {
            // Layout elements are removed and disposed first, then the views themselves; the
            // null-conditional covers the case where no list was set.
            _layoutGroupNode.RemoveAllChildren(Monosyne.Components.ComponentRemoveMode.Dispose);
            _inventoryTooltipItemViews?.DisposeAll();
            _inventoryTooltipItemViews = null;
        }

        /// <summary>
        /// This runs once from the constructor, so the scroll area and layout group exist before
        /// SetTooltipViews adds anything. The scroll area takes the container's bounds as its
        /// viewport, and the layout group fills the container's size from the origin.
        /// </summary>
        private void InitScrollNode()
        {
            _scrollAreaNode = new ScrollAreaNode(_itemContainer.Game, Size.Empty)
            {
                BoundingRect = _itemContainer.BoundingRect,
                ViewportSize = _itemContainer.BoundingRect.Size(),
                VerticalBar = _scrollBar,
            };

            _layoutGroupNode = new VerticalLayoutGroupNode(_itemContainer.Game)
            {
                BoundingRect = new Rectangle(_itemContainer.BoundingRect.Size()),
            };

            _scrollAreaNode.AddContent(_layoutGroupNode);
            _itemContainer.AddChild(_scrollAreaNode);
        }

        private void OnHidden()
        {
            _scrollAreaNode.ScrollTo(Vector2D.Zero);
            // Countdowns are stopped on hide, so timers do not keep running for rows that cannot
            // be seen.
            _inventoryTooltipItemViews.ForEach(i => i.StopCountdown());
            _isShown = false;
        }
    }
}

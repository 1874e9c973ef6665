/*
 * Builds the community popup's scrollable list. SetItemViews creates a scroll area inside the
 * content container, stacks the item views vertically, and forwards item clicks through
 * LinkButtonClicked. The total item height decides whether the scroll-bar state is shown.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Community.Configs;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Community.Views
{
    public class CommunityPopupView : Popup<Unit>, ICommunityPopupView
    {
        /// <summary>
        /// The no-op default handler lets the event be invoked without a null check.
        /// </summary>
        public event Action<CommunityPopupItemConfig> LinkButtonClicked = _ => { };

        private readonly ContainerNode _contentContainer;
        private readonly IControlComponentHolder _scrollAreaStates;
        private readonly IControlComponentHolder _scrollContentStates;
        private readonly AbstractScrollBarNode _scrollBar;

        private VerticalLayoutGroupNode _layoutGroupNode;
        private ScrollAreaNode _scrollAreaNode;

        public CommunityPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            HandleCloseButton(rootNode.FindById<AbstractButtonNode>("close_btn"));

            _contentContainer = rootNode.FindByIdAndVerify<ContainerNode>("content_container");
            _scrollAreaStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("scroll_area");
            _scrollContentStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("scroll_content");
            _scrollBar = rootNode.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar");
        }

        private Size ContentContainerSize => _contentContainer.BoundingRect.Size();

        /// <summary>
        /// InitScrollNode creates and attaches a new scroll area and layout group every time this
        /// method is called.
        /// </summary>
        public void SetItemViews(IReadOnlyList<ICommunityPopupItemView> itemViews)
        {
            InitScrollNode();

            var layoutContentHeight = 0;

            foreach (var itemView in itemViews)
            {
                itemView.Clicked += model => { LinkButtonClicked(model); };
                // Hands the item view's lifetime to this popup.
                AddOwnership(itemView);

                var node = new BoundsLayoutElementNode(_layoutGroupNode.Game, Constants.DefaultZIndex);
                node.SetContentAsChild(itemView.Content);
                // Sums the item heights to get the scrollable content height. Spacing added by the
                // layout group is not included.
                layoutContentHeight += itemView.Content.BoundingRect.Height;

                _layoutGroupNode.AddLayoutElementAsChild(node);
            }

            // For example, with a 400-high container, three 150-high items total 450, so the popup
            // uses "with_scroll". Items totalling exactly 400 use "without_scroll".
            var state = layoutContentHeight > ContentContainerSize.Height ? "with_scroll" : "without_scroll";

            _scrollAreaStates.ToState(state);
            _scrollContentStates.ToState(state);

            // The touch area and content size both use the container width and the summed height,
            // so scrolling covers the whole list.
            _scrollAreaNode.TouchableArea = new Rectangle(new Size(ContentContainerSize.Width, layoutContentHeight));
            _scrollAreaNode.ContentSize = new Size(ContentContainerSize.Width, layoutContentHeight);
        }

        private void InitScrollNode()
        {
            // Created with an empty size; the container's bounds are applied on the next lines.
            _scrollAreaNode = new ScrollAreaNode(Game, Size.Empty);
            _scrollAreaNode.BoundingRect = _contentContainer.BoundingRect;
            _scrollAreaNode.ViewportSize = ContentContainerSize;

            _scrollAreaNode.VerticalBar = _scrollBar;

            _layoutGroupNode = new VerticalLayoutGroupNode(Game);
            // The layout group is sized to the container at the origin, because its position is
            // relative to the scroll content.
            _layoutGroupNode.BoundingRect = new Rectangle(ContentContainerSize);

            _scrollAreaNode.AddContent(_layoutGroupNode);
            _contentContainer.AddChild(_scrollAreaNode);
        }
    }
}

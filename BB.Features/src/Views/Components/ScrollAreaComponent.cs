/*
 * Connects two arrow buttons to a horizontal scroll area that is built at construction from a
 * placeholder node and a content node, both found by id. Arrow clicks scroll by a configured step
 * through ScrollHorizontal, which clamps the offset and raises ScrolledHorizontally. Every Scroll
 * event of the area re-evaluates which arrows are visible. The step and the hide margin are both
 * zero until Configure is called, so a click before then scrolls by nothing.
 */
using System;
using BB.Features.Views.Components.Parameters;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Views.Components
{
    class ScrollAreaComponent : IScrollAreaComponent
    {
        private readonly AbstractButtonNode _leftButtonNode;
        private readonly AbstractButtonNode _rightButtonNode;
        private readonly ScrollAreaNode _scrollAreaNode;

        private int _buttonClickScrollOffset;
        private int _buttonHideScrollOffset;

        public ScrollAreaComponent(ContainerNode rootNode)
        {
            _leftButtonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("arrow_left");
            _rightButtonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("arrow_right");
            _scrollAreaNode = CreateScrollAreaNode(rootNode.FindByIdAndVerify<ContainerNode>("scroll_ph"),
                rootNode.FindByIdAndVerify<ContainerNode>("scroll_content"));

            // Arrow states follow every Scroll event of the area; the call at the end of the
            // constructor sets them before any scroll has happened.
            _scrollAreaNode.Scroll += _ => UpdateButtonsVisibility();
            _leftButtonNode.Clicked += OnLeftButtonClicked;
            _rightButtonNode.Clicked += OnRightButtonClicked;

            UpdateButtonsVisibility();
        }

        public void ScrollHorizontal(int xOffset)
        {
            // The shifted offset is clamped to the range from 0 to content width minus viewport
            // width. With content 1000 and viewport 400 the cap is 600, so 550 + 100 becomes 600
            // and 50 − 100 becomes 0. ScrolledHorizontally fires even when clamping leaves the
            // offset unchanged.
            var newOffsetX = _scrollAreaNode.ContentOffset.X + xOffset;
            if (newOffsetX < 0)
            {
                newOffsetX = 0;
            }
            else
            {
                var maxOffset = _scrollAreaNode.ContentSize.Width - _scrollAreaNode.ViewportSize.Width;
                if (newOffsetX > maxOffset)
                {
                    newOffsetX = maxOffset;
                }
            }

            var newOffset = new Monosyne.Vector2D(newOffsetX, _scrollAreaNode.ContentOffset.Y);
            _scrollAreaNode.ScrollTo(newOffset);
            ScrolledHorizontally();
        }

        public void Center(Func<double> contentOffsetCoefficientFunc)
        {
            // The value is passed as a relative step, so it is added to the current offset.
            // Starting from offset 0, with content 1000, viewport 400 and coefficient 0.5, the
            // step is 500 − 200 = 300.
            ScrollHorizontal((int) (_scrollAreaNode.ContentSize.Width * contentOffsetCoefficientFunc()) -
                             _scrollAreaNode.ViewportSize.Width / 2);
        }

        public void Configure(ScrollAreaParameters parameters)
        {
            // Button states are not refreshed here; the new hide margin takes effect from the next
            // Scroll event.
            _buttonClickScrollOffset = parameters.ButtonClickScrollOffset;
            _buttonHideScrollOffset = parameters.ButtonHideScrollOffset;
        }

        public event Action LeftButtonClicked = delegate { };
        public event Action RightButtonClicked = delegate { };
        public event Action ScrolledHorizontally = delegate { };

        /// <summary>
        /// The area uses the placeholder's size for its bounds, viewport and touch area, and the
        /// content's own size as the scrollable size. The content is detached from its parent and
        /// re-added inside the area, and the area is then placed under the placeholder.
        /// </summary>
        private static ScrollAreaNode CreateScrollAreaNode(ContainerNode scrollPlaceholder, AbstractNode scrollContentNode)
        {
            var scrollPlaceholderSize = scrollPlaceholder.BoundingRect.Size();
            var scrollContentNodeSize = scrollContentNode.BoundingRect.Size();

            var scrollAreaNode = new ScrollAreaNode(scrollContentNode.Game, scrollContentNodeSize)
            {
                BoundingRect = new Monosyne.Rectangle(scrollPlaceholderSize),
                ViewportSize = scrollPlaceholderSize,
                TouchableArea = new Monosyne.Rectangle(scrollPlaceholderSize)
            };

            scrollContentNode.RemoveFromParent();
            scrollAreaNode.AddContent(scrollContentNode);
            scrollPlaceholder.AddChild(scrollAreaNode);
            return scrollAreaNode;
        }

        private void UpdateButtonsVisibility()
        {
            // An arrow is set to "up" only while more than the hide margin of content remains on
            // its side. With content 1000, viewport 400 and margin 20, the left arrow shows for X
            // above 20 and the right arrow for X below 580.
            _leftButtonNode.ToState(_scrollAreaNode.ContentOffset.X > _buttonHideScrollOffset ? "up" : "invisible");
            _rightButtonNode.ToState(_scrollAreaNode.ContentOffset.X <
                                     _scrollAreaNode.ContentSize.Width - _scrollAreaNode.ViewportSize.Width -
                                     _buttonHideScrollOffset
                ? "up"
                : "invisible");
        }

        private void OnLeftButtonClicked()
        {
            // The scroll happens first, so the offset has already changed when LeftButtonClicked
            // listeners run.
            ScrollHorizontal(-_buttonClickScrollOffset);
            LeftButtonClicked();
        }

        private void OnRightButtonClicked()
        {
            ScrollHorizontal(_buttonClickScrollOffset);
            RightButtonClicked();
        }
    }
}

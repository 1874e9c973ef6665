/*
 * Drives a horizontal carousel of cities built on a table node that is placed in the cities
 * placeholder and sized to it. The left and right arrow buttons scroll by roughly one column and
 * skip separator columns. Every scroll recalculates the arrow visibility through the "show" and
 * "default" states. SetDataBinding must run before any scroll or arrow click, because those
 * handlers read DataModel. Dispose unsubscribes all three handlers and removes the table.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using BB.Features.MapMilestones.Models;

namespace BB.Features.MapMilestones.Views
{
    public class CityStarsProgressViewComponent : ICityStarsProgressViewComponent
    {
        /// <summary>
        /// Fraction of the average column width the content must be scrolled past before an arrow
        /// appears.
        /// </summary>
        private const float ButtonVisibilityThreshold = 0.9f;
        
        private readonly ContainerNode _placeholder;
        private readonly IControlComponentHolder _leftArrow;
        private readonly IControlComponentHolder _rightArrow;
        private readonly ButtonNode _leftArrowButton;
        private readonly ButtonNode _rightArrowButton;
        private readonly TableNode _tableNode;

        public CityStarsProgressDataModel DataModel { get; private set; }

        public CityStarsProgressViewComponent(ControlNode content)
        {
            _placeholder = content.FindById<ContainerNode>("cities_placeholder");

            var arrowLeft = content.FindById<ControlNode>("arrow_left");
            _leftArrow = arrowLeft;
            _leftArrowButton = arrowLeft.FindById<ButtonNode>("arrow_btn");
            _leftArrowButton.Clicked += OnLeftArrowClicked;
            
            var arrowRight = content.FindById<ControlNode>("arrow_right");
            _rightArrow = arrowRight;
            _rightArrowButton = arrowRight.FindById<ButtonNode>("arrow_btn");
            _rightArrowButton.Clicked += OnRightArrowClicked;

            _tableNode = new TableNode(content.Game);
            // The viewport takes the placeholder's size once, at construction; later placeholder
            // size changes are not applied.
            _tableNode.ViewportSize = _placeholder.BoundingRect.Size();
            _tableNode.DefaultColumnResizeMode = ResizeMode.Add;
            _tableNode.Scroll += OnScroll;
            _placeholder.AddChild(_tableNode);
        }
        
        public float Height => _placeholder.BoundingRect.Height;
        
        public void SetDataBinding(CityStarsProgressDataModel model, IDataViewBinding binding)
        {
            _tableNode.Binding = binding;
            _tableNode.DataModel = model;
            DataModel = model;
            
            // Called directly so the arrows match the initial offset before the user scrolls.
            OnScroll(_tableNode.ContentOffset);
        }
        
        public void Dispose()
        {
            _tableNode.Scroll -= OnScroll;
            _leftArrowButton.Clicked -= OnLeftArrowClicked;
            _rightArrowButton.Clicked -= OnRightArrowClicked;
            _placeholder.RemoveChild(_tableNode, ComponentRemoveMode.TryToDispose);
        }
        
        private void OnLeftArrowClicked()
        {
            // Starts from the column under the viewport's left edge and steps back at least one,
            // continuing past separators but never below 0. Example: left edge in column 3 with
            // column 2 a separator lands on column 1. At column 0 it stays and scrolls to that
            // column's start.
            var startColumn = _tableNode.ColumnAt((int) _tableNode.ContentOffset.X);
            if (startColumn > 0)
            {
                do
                {
                    startColumn--;
                } while (startColumn > 0 && DataModel.IsSeparator(startColumn));
            }

            // Aligns the chosen column's left edge with the viewport's left edge.
            var x = _tableNode.GetColumnOffset(startColumn);
            _tableNode.ScrollTo(new Vector2D(x, 0));
        }
        
        private void OnRightArrowClicked()
        {
            // Starts from the column under the viewport's right edge and steps forward past
            // separators, stopping at ColumnsCount.
            var nextColumn = _tableNode.ColumnAt((int) _tableNode.ContentOffset.X + _tableNode.ViewportSize.Width);
            if (nextColumn < DataModel.ColumnsCount)
            {
                do
                {
                    nextColumn++;
                } while (nextColumn < DataModel.ColumnsCount && DataModel.IsSeparator(nextColumn));
            }
            
            // Uses the next column's offset minus the viewport width, so the chosen column's right
            // edge lands on the viewport's right edge.
            var x = _tableNode.GetColumnOffset(nextColumn + 1) - _tableNode.ViewportSize.Width;
            _tableNode.ScrollTo(new Vector2D(x, 0));
        }

        private void OnScroll(Vector2D vector)
        {
            // The threshold is the average column width times 0.9. Example: content 1000 wide with
            // 5 columns gives 180. The left arrow shows once X is at least 180, and with a 400
            // viewport the right arrow shows while X is at most 1000 - 400 - 180 = 420.
            var buttonThreshold = (_tableNode.ContentSize.Width / DataModel.ColumnsCount) * ButtonVisibilityThreshold;
            SetArrowVisibility(_leftArrow, vector.X >= buttonThreshold);
            SetArrowVisibility(_rightArrow,
                vector.X <= _tableNode.ContentSize.Width - _tableNode.ViewportSize.Width - buttonThreshold);
        }
        
        private static void SetArrowVisibility(IControlComponentHolder arrow, bool visible)
        {
            arrow.ToState(visible ? "show" : "default");
        }
    }
}

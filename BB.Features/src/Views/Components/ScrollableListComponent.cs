/*
 * Wraps a TableNode as a scrollable list with a scroll bar, edge shadows and helpers for scrolling
 * to items. The basic constructor reads the grid size from Config and sets up the scroll bar. The
 * second constructor adds a given table to "table_container", connects the bar and the data
 * binding, and builds the shadow and item components. The third creates the table itself and sizes
 * it to the container with fixed, template-sized cells. Only the table-taking constructors set
 * _tableNode and the helper components, and most members depend on them.
 */
namespace BB.Features.Views.Components
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Features.Bsn.Nfc.Views;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using BB.UI;
    using Core.Utils;
    using Monosyne;
    using Monosyne.MVC;
    using Index = Monosyne.MVC.Index;
    using Monosyne.Scene;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using Monosyne.Utils;

    public class ScrollableListComponent : IScrollableListComponent
    {
        private readonly ContainerNode _tableContainer;

        private readonly TableNode _tableNode;
        private readonly ControlNode _tableControl;

        private readonly ScrollTableItemComponent _scrollTableItemComponent;

        private readonly AbstractScrollBarNode _scrollBar;

        public ScrollableListComponent(ContainerNode rootNode, Config config)
        {
            _tableControl = rootNode.FindByIdAndVerify<ControlNode>("list_container");
            _tableContainer = rootNode.FindByIdAndVerify<ContainerNode>("table_container");

            var barContainer = rootNode.FindByIdAndVerify<ContainerNode>("scroll_bar_container");

            _scrollBar = barContainer.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar");
            _scrollBar.Style = ScrollBarStyle.ShiftedMain;
            // The hide behaviour is given the whole bar container, not just the bar.
            _scrollBar.HideBehavior = new BB.UI.ScrollBehavior.VisibilityScrollBarHideBehavior(barContainer);

            VisibleColumnsCount = config.ColumnsCount;
            VisibleRowsCount = config.RowsCount;
            // For example, 3 columns and 4 rows give 12 visible elements.
            VisibleElementsCount = VisibleRowsCount * VisibleColumnsCount;
        }

        public ScrollableListComponent(ContainerNode rootNode, Config config, TableNode table, IDataViewBinding binding)
            : this(rootNode, config)
        {
            _tableNode = table;
            _tableNode.VerticalBar = _scrollBar;
            _tableNode.Binding = binding;

            _tableContainer.AddChild(_tableNode);

            ScrollableTableShadowComponent = new ScrollableTableShadowComponent(_tableNode, rootNode, config.ShadowVisibilityThreshold);

            _scrollTableItemComponent = new ScrollTableItemComponent(_tableNode, rootNode);
        }

        public ScrollableListComponent(ContainerNode rootNode, Config config, Size templateSize, IDataViewBinding binding)
            : this(rootNode, config, new TableNode(rootNode.Game), binding)
        {
            // The viewport and touch area match the container's bounding rectangle, and every cell
            // takes the template size.
            _tableNode.ViewportSize = _tableContainer.BoundingRect.Size();
            _tableNode.TouchableArea = _tableContainer.BoundingRect;

            _tableNode.DefaultColumnResizeMode = ResizeMode.Fixed;
            _tableNode.DefaultRowResizeMode = ResizeMode.Fixed;
            
            _tableNode.DefaultColumnWidth = templateSize.Width;
            _tableNode.DefaultRowHeight = templateSize.Height;
        }

        public int VisibleColumnsCount { get; }
        public int VisibleRowsCount { get; }
        public int VisibleElementsCount { get; }
        public ScrollableTableShadowComponent ScrollableTableShadowComponent { get; }
        public Index CurrentIndex => _scrollTableItemComponent.CurrentIndex;

        public void ScrollListToCenter(int shiftingElementsList)
        {
            Vector2D centerPosition;
            // Half of row 0's height is subtracted from the target row's position, so each row is
            // taken to be as tall as row 0.
            int halfElementHeight = _tableNode.RowHeight(0) / 2;
            var halfVisibleRowsCount = VisibleRowsCount / 2;

            if (shiftingElementsList > 0)
            {
                // Integer division turns the element shift into a row shift. Example: 3 columns, 6
                // rows and a shift of 10 give 10/3 + 6 - 3 = 6; halfVisibleRowsCount is 3, which
                // is odd, so the next line makes it 5.
                var index = shiftingElementsList / VisibleColumnsCount + VisibleRowsCount - halfVisibleRowsCount;

                // One row is subtracted only when halfVisibleRowsCount is odd.
                index -= halfVisibleRowsCount & 1;

                centerPosition = new Vector2D(0, _tableNode.RowVisualPos(index) - halfElementHeight);
            }
            else
            {
                // With no positive shift, the list centres on the row at half the visible row
                // count.
                centerPosition = new Vector2D(0, _tableNode.RowVisualPos(halfVisibleRowsCount) - halfElementHeight);
            }

            _tableNode.ScrollTo(centerPosition);
        }

        public Task ScrollToAsync(IScrollableListComponentElement template, CancellationToken token)
        {
            return _scrollTableItemComponent.ScrollToAsync(template, token);
        }

        public void SetDataModel(IDataModel dataModel)
        {
            _tableNode.DataModel = dataModel;

            // After a model change the bar is redrawn, and the shadows are updated from the
            // current offset without waiting for a scroll.
            _tableNode.VerticalBar.Invalidate();

            ScrollableTableShadowComponent.OnScroll(_tableNode.ContentOffset);
        }

        public IDisposable ShowLoadingOverlay(bool blockEvents)
        {
            // Stops any scroll in progress before blocking. The returned disposable unblocks the
            // events and the bar whatever blockEvents was.
            _tableNode.ScrollBehaviour.Cancel();

            _tableControl.BlockEvents = blockEvents;
            _tableNode.VerticalBar.Disabled = blockEvents;

            return new DisposableSource(() =>
                {
                    _tableControl.BlockEvents = false;
                    _tableNode.VerticalBar.Disabled = false;
                });
        }

        public IDisposable DisableScroll()
        {
            return _scrollTableItemComponent.DisableScroll();
        }

        public void ResetContentOffset()
        {
            _tableNode.ContentOffset = Vector2D.Zero;
        }

        public Task AlignContentOffsetAsync(CancellationToken token)
        {
            // This acts only when the viewport's bottom lies past the content's bottom. Example:
            // content 1000, viewport 400 and offset 700 give 1100 > 1000, so the table scrolls to
            // 600.
            if (_tableNode.ContentOffset.Y + _tableNode.ViewportSize.Height > _tableNode.ContentSize.Height)
            {
                var scrollValue = _tableNode.ContentSize.Height - _tableNode.ViewportSize.Height;

                // Content no taller than the viewport gives a value of zero or less, and the
                // method returns a completed task.
                if (scrollValue > 0)
                {
                    // The method subscribes to ScrollFinished before calling ScrollTo, so a finish
                    // raised during the call is not lost; the task is tied to the token.
                    var scrollTask = TaskUtils.FromEventSafe(a => _tableNode.ScrollToBehaviour.ScrollFinished += a, a => _tableNode.ScrollToBehaviour.ScrollFinished -= a, token);

                    _tableNode.ScrollTo(new Vector2D(0, scrollValue));

                    return scrollTask;
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Keeps only the visible items whose ScrollItem is a TView and passes the condition.
        /// </summary>
        public IEnumerable<TView> GetVisibleItems<TView>(Func<TView, bool> condition) where TView : class, IScrollItem
        {
            return _tableNode.CurrentVisibleItems
                .Where(x => x.ScrollItem is TView view && condition(view))
                .Select(x => x.ScrollItem as TView);
        }

        public void Dispose()
        {
            ScrollableTableShadowComponent.Dispose();
            
            _tableContainer.RemoveChild(_tableNode);
        }

        /// <summary>
        /// Grid size in visible columns and rows, plus the offset threshold at which the shadows
        /// show.
        /// </summary>
        public sealed class Config
        {
            public int ColumnsCount;
            public int RowsCount;
            public float ShadowVisibilityThreshold;
        }
    }
}

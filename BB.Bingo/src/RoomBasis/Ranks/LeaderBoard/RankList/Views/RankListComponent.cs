/*
 * Wraps a paged table of rank rows. It sizes a TableNode so that a page holds only whole rows,
 * hands it the supplied binding, model and paginal scroll behavior, and forwards the behavior's
 * scroll and size events plus the table's tap-up. Page navigation calls go straight to the scroll
 * behavior, while opening at a start row also resets the paginator. The table exists only between
 * CreateTableView and RemoveTableView, and Dispose both removes the table and disposes the scroll
 * behavior.
 */
using System;
using System.Collections.Generic;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList.Views
{
    internal class RankListComponent : IRankListComponent
    {
        /// <summary>
        /// Each event starts with an empty handler, so raising it never needs a null check.
        /// </summary>
        public event Action ScrollStarted = () => { };
        public event Action ScrollFinished = () => { };
        public event Action<Size> ContentSizeChanged = _ => { };
        public event Action<Vector2D> PointTouchUp = _ => { };
        
        /// <summary>
        /// Null while no table exists.
        /// </summary>
        public List<VisualIndex> VisibleIndexes => _table?.VisibleIndexes();
        public bool CanShowPreviousPage => _paginator.CanShowPrevious;
        public bool CanShowNextPage => _paginator.CanShowNext;

        private readonly ContainerNode _rootNode;
        private readonly PaginalScrollBehavior _scrollBehavior;
        private readonly ContainerNode _listItem;
        private readonly ContainerNode _container;
        private readonly IPaginator _paginator;
        
        private TableNode _table;

        public RankListComponent(
            ContainerNode rootNode,
            PaginalScrollBehavior scrollBehavior,
            IPaginator paginator,
            ContainerNode listItem,
            ContainerNode container)
        {
            _rootNode = rootNode;
            _scrollBehavior = scrollBehavior;
            _listItem = listItem;
            _container = container;
            _paginator = paginator;

            // Forwarded through lambdas that read this component's events at raise time, so
            // subscribers added later still receive the behavior's events.
            _scrollBehavior.ScrollStarted += () => ScrollStarted();
            _scrollBehavior.ScrollFinished += () => ScrollFinished();
            _scrollBehavior.ContentSizeChanged += size => ContentSizeChanged(size);
        }
        
        /// <summary>
        /// Page geometry comes from the template list item and the container. With rows 60 high and
        /// a 200-high container, RowsOnPage is 3 and PageHeight is 180, leaving the 20-unit
        /// remainder unused. RowHeight must be non-zero, and ShowRow also needs at least one row
        /// per page.
        /// </summary>
        private int RowHeight => _listItem.BoundingRect.Height;
        private int RowsOnPage => _container.BoundingRect.Height / RowHeight;
        private int PageHeight => RowHeight * RowsOnPage;
        
        public void ShowFirstPage()
        {
            _scrollBehavior.Reset();
        }

        public void ShowNextPage()
        {
            _scrollBehavior.Next();
        }

        public void ShowPreviousPage()
        {
            _scrollBehavior.Previous();
        }

        public void CreateTableView(DataViewBinding dataViewBinding, IDataModel model, int startIndex)
        {
            _table = new TableNode(_rootNode.Game)
                     {
                         BoundingRect = new Rectangle(new Size(_container.BoundingRect.Width, PageHeight)),
                         DefaultColumnWidth = _listItem.BoundingRect.Width,
                         DefaultRowHeight = RowHeight,

                         ScrollBehaviour = _scrollBehavior,
                         Binding = dataViewBinding,
                         DataModel = model
                     };

            _table.TapBehaviour.PointTouchUp += OnPointTouchUp;

            // A start index of 0 leaves the table at its natural top.
            if (startIndex > 0)
            {
                ShowRow(startIndex);
            }

            _container.AddChild(_table);
        }

        public void RemoveTableView()
        {
            // Returns early when no table exists, so repeated calls, and Dispose after a removal,
            // do nothing.
            if (_table == null) return;

            // The table is detached first. The tap handler is then unhooked and the model and
            // binding cleared before disposal, with the binding disposed here along with the
            // table.
            _container.RemoveChild(_table);

            _table.TapBehaviour.PointTouchUp -= OnPointTouchUp;
            _table.DataModel = null;
            _table.Binding.Dispose();
            _table.Binding = null;

            _table.Dispose();
            _table = null;
        }

        public void Dispose()
        {
            RemoveTableView();
            _scrollBehavior.Dispose();
        }

        private void OnPointTouchUp(Vector2D obj)
        {
            PointTouchUp(obj);
        }

        private void ShowRow(int index)
        {
            // Rounds down to the start of the page containing the row. With 3 rows per page and a
            // page height of 180, index 4 gives 180 and index 2 gives 0.
            var from = PageHeight * (index / RowsOnPage);

            // The paginator is moved to the same offset as the table, so later Next and Previous
            // steps count from this page.
            _paginator.Reset(from);
            _table.ContentOffset = new Vector2D(0, from);
        }
    }
}

/*
 * Wraps a scene table node with paged scrolling for the player list. The row template's height
 * sets the row height, and the placeholder's height divided by it sets the rows per page.
 * CreateTable must run before ShowRow, because ShowRow writes to the table. DestroyTable undoes
 * the creation and may be called repeatedly. Scroll events and table touch-ups are forwarded
 * through this class's own events, which start with empty handlers so they can be raised without
 * null checks.
 */
using System;
using System.Collections.Generic;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Table
{
    internal class PlayersTableComponent : IPlayersTableComponent
    {
        private readonly ContainerNode _rootNode;

        private readonly PaginalScrollBehavior _scrollBehavior;

        private readonly IPaginator _paginator;

        private readonly ContainerNode _tableItem;

        private readonly ContainerNode _tablePlaceholder;

        private TableNode _table;

        public event Action ScrollStarted = () => { };

        public event Action ScrollFinished = () => { };

        public event Action<Monosyne.Size> ContentSizeChanged = _ => { };

        public event Action<Vector2D> PointTouchUp = _ => { };

        public PlayersTableComponent(
            ContainerNode rootNode,
            PaginalScrollBehavior scrollBehavior,
            IPaginator paginator,
            ContainerNode tableItem,
            ContainerNode tablePlaceholder)
        {
            _rootNode = rootNode;
            _scrollBehavior = scrollBehavior;
            _paginator = paginator;
            _tableItem = tableItem;
            _tablePlaceholder = tablePlaceholder;

            _scrollBehavior.ScrollStarted += () => ScrollStarted();
            _scrollBehavior.ScrollFinished += () => ScrollFinished();
            _scrollBehavior.ContentSizeChanged += size => ContentSizeChanged(size);
        }

        /// <summary>
        /// Null while no table exists.
        /// </summary>
        public IReadOnlyList<VisualIndex> VisibleIndexes => _table?.VisibleIndexes();

        public bool CanShowNextPage => _paginator.CanShowNext;

        public bool CanShowPreviousPage => _paginator.CanShowPrevious;

        private int RowHeight => _tableItem.BoundingRect.Height;

        /// <summary>
        /// Integer division: a 300-high placeholder with 70-high rows gives 4 rows per page, and
        /// the leftover 20 is dropped.
        /// </summary>
        private int RowsOnPage => _tablePlaceholder.BoundingRect.Height / RowHeight;

        /// <summary>
        /// With the numbers above, a page is 280 high, so page offsets always fall on row
        /// boundaries.
        /// </summary>
        private int PageHeight => RowHeight * RowsOnPage;

        public void CreateTable(DataViewBinding dataViewBinding, IDataModel model, int startIndex)
        {
            // can't provide datamodel into the contructor
            _table = new TableNode(_rootNode.Game, null)
            {
                BoundingRect = _tablePlaceholder.BoundingRect,
                DefaultColumnWidth = _tableItem.BoundingRect.Width,
                DefaultRowHeight = RowHeight,
                ScrollBehaviour = _scrollBehavior,
                Binding = dataViewBinding,
                DataModel = model,
            };

            _table.TapBehaviour.PointTouchUp += OnPointTouchUp;

            // Moves the new table to the page that holds startIndex before it is added to the
            // placeholder.
            ShowRow(startIndex);

            _tablePlaceholder.AddChild(_table);
        }

        /// <summary>
        /// Unsubscribes, detaches the data model and disposes the binding before disposing the
        /// table. The field is then cleared, so a second call, or Dispose after it, returns early.
        /// </summary>
        public void DestroyTable()
        {
            if (_table == null)
            {
                return;
            }

            _tablePlaceholder.RemoveChild(_table);
            _table.TapBehaviour.PointTouchUp -= OnPointTouchUp;
            _table.DataModel = null;
            _table.Binding.Dispose();
            _table.Binding = null;

            _table.Dispose();
            _table = null;
        }

        public void ShowFirstPage()
        {
            _scrollBehavior.Reset();
            // Raised here directly, so listeners such as button-state updates refresh after the
            // reset.
            ScrollStarted();
        }

        public void ShowNextPage() => _scrollBehavior.Next();

        public void ShowPreviousPage() => _scrollBehavior.Previous();

        public void ShowRow(int index)
        {
            // Snaps to the start of the page that holds the row. With 4 rows of 70, index 9 gives
            // 280 * (9 / 4) = 560. The paginator is reset to the same offset so its next and
            // previous flags match.
            var offset = PageHeight * (index / RowsOnPage);
            _paginator.Reset(offset);
            _table.ContentOffset = new Vector2D(0, offset);
        }

        public void Dispose()
        {
            DestroyTable();
            _scrollBehavior.Dispose();
        }

        private void OnPointTouchUp(Vector2D point) => PointTouchUp(point);
    }
}

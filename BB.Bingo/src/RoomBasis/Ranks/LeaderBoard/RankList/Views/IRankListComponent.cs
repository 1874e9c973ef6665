/*
 * Disposable paged table of rank entries, with events for scrolling, content size changes and
 * touch-up points.
 */
using System;
using System.Collections.Generic;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList.Views
{
    internal interface IRankListComponent : IDisposable
    {
        event Action ScrollStarted;

        event Action ScrollFinished;

        event Action<Size> ContentSizeChanged;

        event Action<Vector2D> PointTouchUp;


        /// <summary>
        /// Exposed as a mutable List, so callers can change it in place.
        /// </summary>
        List<VisualIndex> VisibleIndexes { get; }

        /// <summary>
        /// These two flags pair with ShowPreviousPage and ShowNextPage, so callers can check them
        /// before paging.
        /// </summary>
        bool CanShowPreviousPage { get; }

        bool CanShowNextPage { get; }


        void ShowFirstPage();

        void ShowNextPage();

        void ShowPreviousPage();

        /// <summary>
        /// CreateTableView takes a binding, a data model and a start index, while RemoveTableView
        /// takes no arguments.
        /// </summary>
        void CreateTableView(DataViewBinding dataViewBinding, IDataModel model, int startIndex);

        void RemoveTableView();
    }
}

/*
 * Disposable scrollable list filled from a data model that reports its visible rows, columns and
 * elements, its current index and its shadow component. It scrolls to the center, to an element,
 * or back to its offset origin. The loading overlay and scroll disabling are handed out as
 * IDisposable handles.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using BB.Features.Bsn.Nfc.Views;

using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Features.Views.Components
{
    public interface IScrollableListComponent : IDisposable
    {
        int VisibleColumnsCount { get; }
        int VisibleRowsCount { get; }
        int VisibleElementsCount { get; }
        ScrollableTableShadowComponent ScrollableTableShadowComponent { get; }
        Index CurrentIndex { get; }

        void ScrollListToCenter(int shiftingElementsList);

        Task ScrollToAsync(IScrollableListComponentElement template, CancellationToken token);

        void SetDataModel(IDataModel dataModel);

        IDisposable ShowLoadingOverlay(bool blockEvents);

        IDisposable DisableScroll();

        void ResetContentOffset();

        Task AlignContentOffsetAsync(CancellationToken token);

        /// <summary>
        /// Returns visible items of type TView that meet the condition; TView must be a reference
        /// type implementing IScrollItem.
        /// </summary>
        IEnumerable<TView> GetVisibleItems<TView>(Func<TView, bool> condition) where TView : class, IScrollItem;
    }
}

/*
 * Keeps the in-memory state of a coloring studio: drawings per page keyed by page order number,
 * the last active drawing number per page, the active page, and a separate bonus drawing. The
 * constructor copies these out of a ColoringStudioModel. Callers then read drawings through the
 * active page, move the active drawing with UpdateActiveDrawingNumber and swap in changed drawings
 * by Id with UpdateDrawing.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Coloring.Common.Models;
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Utils;

namespace BB.Features.Coloring.Common.Studio
{
    internal class ColoringStudioContext
    {
        private readonly Dictionary<int, ColoringDrawingModel[]> _pageDrawings;
        private readonly Dictionary<int, int> _activeDrawingNumbers;

        public ColoringDrawingModel BonusDrawing { get; set; }
        /// <summary>
        /// Assumes pages are numbered 1 to N without gaps: with 3 pages, active page 2 gives true
        /// and active page 3 gives false.
        /// </summary>
        public bool HasNextPage => ActivePageNumber < _pageDrawings.Count;
        public int ActiveDrawingOrderNumber => _activeDrawingNumbers[ActivePageNumber];
        public int ActivePageNumber { get; set; }
        /// <summary>
        /// Judges the whole page by its first drawing only; an empty drawings array makes First
        /// throw.
        /// </summary>
        public bool IsActivePageLocked => _pageDrawings[ActivePageNumber].First().Status == ColoringDrawingStatus.Locked;

        public ColoringStudioContext(ColoringStudioModel studio)
        {
            // ToDictionary throws ArgumentException if two pages share an OrderNumber.
            _pageDrawings = studio.Pages.ToDictionary(p => p.OrderNumber, p => p.Drawings);
            BonusDrawing = studio.BonusDrawing;
            ActivePageNumber = studio.LastActivePageNumber;
            _activeDrawingNumbers = studio.Pages.ToDictionary(p => p.OrderNumber, p => p.LastActiveDrawingNumber);
        }

        public ColoringDrawingModel[] GetPageDrawings(int pageNumber) => _pageDrawings[pageNumber];
        
        public ColoringDrawingModel GetDrawing(int pageNumber, int orderNumber) => 
            GetPageDrawings(pageNumber).First(d => d.OrderNumber == orderNumber);

        public ColoringDrawingModel GetActiveDrawing() => GetActiveDrawing(ActivePageNumber);
        
        public ColoringDrawingModel GetActiveDrawing(int pageNumber) => GetDrawing(pageNumber, _activeDrawingNumbers[pageNumber]);

        /// <summary>
        /// Writes only to the currently active page, so set ActivePageNumber before calling this.
        /// </summary>
        public void UpdateActiveDrawingNumber(int orderNumber) => _activeDrawingNumbers[ActivePageNumber] = orderNumber;

        public void UpdateDrawing(ColoringDrawingModel newDrawing)
        {
            // The bonus drawing is checked first because it is not in the page dictionary; any
            // other Id must exist on some page, or First throws InvalidOperationException.
            if (BonusDrawing != null && BonusDrawing.Id == newDrawing.Id)
            {
                BonusDrawing = newDrawing;
                return;
            }

            var pageDrawings =_pageDrawings.First(da => da.Value.Any(d => d.Id == newDrawing.Id));
            var index = pageDrawings.Value.IndexOf(d => d.Id == newDrawing.Id);
            pageDrawings.Value[index] = newDrawing;
        }

        public void UnlockActivePageDrawings()
        {
            _pageDrawings[ActivePageNumber].ForEach(dm => dm.Unlock());
        }
    }
}

/*
 * Handles "cellDaubed" by passing the event to a set of nested cell-daubed handlers, run in
 * ascending priority order. Only FtueCellEvent instances whose cell is not yet daubed are
 * forwarded.
 */
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;
using System;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueReadyCellDaubedHandler : IFtueCellDaubedHandler
    {
        private readonly IFtueCellDaubedHandler[] _cellDaubedHandlers;

        public FtueReadyCellDaubedHandler(
            IFtueCellDaubedHandler[] cellDaubedHandlers)
        {
            _cellDaubedHandlers = cellDaubedHandlers;
            // Array.Sort reorders the injected array in place, so the caller's array is reordered
            // too. Sorting happens once, at construction.
            Array.Sort(_cellDaubedHandlers, (h1, h2) => h1.Priority.CompareTo(h2.Priority));
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name == "cellDaubed")
            {
                var cellEvent = e as FtueCellEvent;
                // Events that are not FtueCellEvent, or whose cell is already daubed, are left
                // Unhandled.
                if (cellEvent != null && !cellEvent.Cell.IsDaubed)
                {
                    // Every nested handler runs; there is no early exit. The overall result
                    // becomes Handled if any one of them returns Handled. Other results, such as
                    // CompleteController, are not passed on.
                    foreach (var handler in _cellDaubedHandlers)
                    {
                        FtueTutorialEventHandlerResult cellResult;
                        if (handler.TryHandle(e, view, out cellResult) && cellResult == FtueTutorialEventHandlerResult.Handled)
                            result = FtueTutorialEventHandlerResult.Handled;
                    }
                }
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}

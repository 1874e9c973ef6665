/*
 * Flashes a bingo pattern on the tutorial card. The constructor collects one state control per
 * cell from nodes named by "pattern_daub_alert_{0}" starting at index 1, plus a separate
 * center-cell control. FlashAsync picks the controls for the given cells and resets them all to
 * "default". It then plays them all and finally waits the given delay on the frame pulse, with
 * every step under the same cancellation token.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FtueRound.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.FtueRound.Views
{
    internal class FtueFlashBingoPatternComponent
    {
        // ReSharper disable once InconsistentNaming
        private const string CellAlertNodesFormat = "pattern_daub_alert_{0}";
        /// <summary>
        /// Node names start at 1, while cell.LinearIndex indexes the resulting zero-based array.
        /// </summary>
        private const int CellAlertNodesBaseIndex = 1;

        private readonly IControlComponentHolder[] _cellsStates;
        private readonly IControlComponentHolder _centerCellStates;
        private readonly IFramePulse _framePulse;

        public FtueFlashBingoPatternComponent(ContainerNode rootNode)
        {
            _cellsStates = rootNode
                .FindByIndexFormat<IControlComponentHolder>(CellAlertNodesFormat, CellAlertNodesBaseIndex)
                .ToArray();

            _centerCellStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("pattern_daub_alert_center_cell");
            _framePulse = rootNode.GetFramePulse();
        }

        public Task FlashAsync(IEnumerable<FtueCell> cells, int delay, bool withCentralCell, CancellationToken token)
        {
            // Materialized once with ToList, so the lazy iterator is not re-run by each of the two
            // state steps.
            var patternCells = GetActivePatternCells(cells, withCentralCell).ToList();

            // Each step's tasks are awaited with Task.WhenAll before the next step starts, so all
            // cells reach "default" before any of them plays.
            return new Flow(token, nameof(FlashAsync))
                .WithTask(() => Task.WhenAll(patternCells.Select(p => p.ToStateAsync("default"))))
                .WithTask(() => Task.WhenAll(patternCells.Select(p => p.ToStateAsync("play"))))
                .WithTask(() => GameTimer.Wait(delay, _framePulse, token))
                .Run();
        }

        /// <summary>
        /// Yields controls lazily in cell order, with the center control last when requested. A
        /// LinearIndex outside the array throws IndexOutOfRangeException only when the sequence is
        /// enumerated.
        /// </summary>
        private IEnumerable<IControlComponentHolder> GetActivePatternCells(IEnumerable<FtueCell> cells, bool withCentralCell)
        {
            foreach (var cell in cells)
            {
                yield return _cellsStates[cell.LinearIndex];
            }

            if (withCentralCell)
            {
                yield return _centerCellStates;
            }
        }
    }
}

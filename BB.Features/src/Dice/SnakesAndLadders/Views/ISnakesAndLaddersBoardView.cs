/*
 * Extends the board with a progress bar that holds the content, a settable teleport map, and a
 * read-only list of teleports that are added one at a time. A teleport can also be looked up by
 * its source and destination tile indexes.
 */
using System.Collections.Generic;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.SnakesAndLadders.Views.Teleports;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Dice.SnakesAndLadders.Views
{
    internal interface ISnakesAndLaddersBoardView : IBoardView
    {
        ProgressBarNode BoardContent { get; }
        ITeleportMapView TeleportMap { get; set; }
        IReadOnlyList<ITeleportView> Teleports { get; }
        ITeleportView GetTeleportView(int sourceTileIndex, int destinationTileIndex);

        void AddTeleportView(ITeleportView view);
    }
}

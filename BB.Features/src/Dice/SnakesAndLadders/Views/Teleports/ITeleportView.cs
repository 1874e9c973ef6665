/*
 * A teleport view that stores settable source and destination tile indices and supplies an
 * interval movement action.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;

namespace BB.Features.Dice.SnakesAndLadders.Views.Teleports
{
    internal interface ITeleportView : IContentView, IDisposableOwner
    {
        int SourceTileIndex { get; set; }
        int DestinationTileIndex { get; set; }
        AbstractIntervalAction GetMovementAction();
    }
}

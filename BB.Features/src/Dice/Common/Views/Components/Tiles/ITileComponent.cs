/*
 * Declares one board tile: its turn direction, scene container, tile type, index on the board, an
 * interval action for landing and a switchable background type.
 */
using BB.Features.Dice.Communication.Models.GetData;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views.Components.Tiles
{
    internal interface ITileComponent
    {
        TileDirection Direction { get; }
        ContainerNode Container { get; }
        TileType Type { get; }
        int Index { get; }

        AbstractIntervalAction GetOnLandAction();

        void SetBackground(TileBackgroundType type);
    }
}

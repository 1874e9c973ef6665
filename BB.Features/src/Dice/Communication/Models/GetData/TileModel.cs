/*
 * One board tile: its index, its TileType and the TileActionModel attached to it. Nothing ties the
 * tile's Type to the action's Type.
 */
using BB.Features.Dice.Communication.Models.GetData.Actions;

namespace BB.Features.Dice.Communication.Models.GetData
{
    public class TileModel
    {
        public readonly int Index;
        public readonly TileType Type;
        public readonly TileActionModel Action;

        public TileModel(int index, TileType type, TileActionModel action)
        {
            this.Index = index;
            this.Type = type;
            this.Action = action;
        }
    }
}

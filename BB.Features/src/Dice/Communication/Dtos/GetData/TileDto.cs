/*
 * Describes one board tile by index and type with its list of actions.
 */
using BB.Features.Dice.Communication.Dtos.GetData.Actions;
using BB.Features.Dice.Communication.Models.GetData;

namespace BB.Features.Dice.Communication.Dtos.GetData
{
    public class TileDto
    {
        public int index;
        public TileType type;
        public TileActionDto[] actions;
    }
}

/*
 * Pairs a tile action's type with its data payload.
 */
namespace BB.Features.Dice.Communication.Dtos.GetData.Actions
{
    public class TileActionDto
    {
        public TileActionType type;
        public TileActionDataDto data;
    }
}

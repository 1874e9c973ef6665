/*
 * Plain integer progress values for dice meta items, including totals from the round and progress
 * before it.
 */
using Core.Utils;

namespace BB.Features.Communication.Authentication.Dto.RoomModules.DiceMeta
{
    public class DiceMetaItemsProgressDto
    {
        public int value;
        public int max;
        public int dice;
        public int totalPointsFromRound;
        public int itemsProgressBeforeRound;
    }
}

/*
 * Wire shape of one merge item: modifier string, card, square, tooltip flag.
 */
namespace BB.Bingo.RoomModules.Merge.Common.Communication.Dtos
{
    internal class MergeItemDto
    {
        public string modifier;
        public int cardId;
        public int squareId;
        public bool tooltipEnabled;
    }
}

/*
 * Wire shape of one merge step: source items and their result.
 */
namespace BB.Bingo.RoomModules.Merge.Common.Communication.Dtos
{
    internal class MergeActionItemDto
    {
        public int cardId;
        public MergeItemDto[] items;
        public MergeItemDto resultItem;
    }
}

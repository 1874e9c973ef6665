/*
 * Wire shape of the BINGO_MERGE_PROGRESS message: found items plus merge steps.
 */
namespace BB.Bingo.RoomModules.Merge.Common.Communication.Dtos
{
    internal class MergeProgressDto
    {
        public MergeItemDto[] foundItems;
        public MergeActionItemDto[] steps;
    }
}

/*
 * Wire shape of one status panel entry: a modifier string and a size.
 */
namespace BB.Bingo.RoomModules.Merge.Common.Communication.Dtos
{
    internal class MergePanelItemDto
    {
        public string modifier;
        public int size;
    }
}

/*
 * Wire shape of the BINGO_MERGE_CONFIG message: status panel items and tooltip duration.
 */
namespace BB.Bingo.RoomModules.Merge.Common.Communication.Dtos
{
    internal class MergePanelConfigDto
    {
        public MergePanelItemDto[] statusPanelItems;
        public int tooltipDurationMs;
    }
}

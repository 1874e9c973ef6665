/*
 * Holds the raw loot-info fields and converts them into a LootInfoTooltipModel. The integer mode
 * is cast straight to LootInfoMode without any range check.
 */
using BB.Features.LootInformation.Models;

namespace BB.Features.LootInformation.Dtos
{
    public class LootInfoTooltipDto
    {
        public ulong feature_id;
        public string url;
        public int mode;
    }

    public static class LootInfoTooltipDtoExtensions
    {
        public static LootInfoTooltipModel ToModel(this LootInfoTooltipDto dto)
        {
            return new LootInfoTooltipModel(dto.feature_id, dto.url, (LootInfoMode)dto.mode);
        }
    }
}

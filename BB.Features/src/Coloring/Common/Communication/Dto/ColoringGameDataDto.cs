/*
 * Carries a coloring's theme and coloring ids, item balance, progress and a possibly absent end
 * time.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Coloring.Common.Communication.Dto
{
    internal class ColoringGameDataDto
    {
        public int themeId;
        public int coloringId;
        public int coloringItemBalance;
        public ColoringProgressDto progress;
        public long? timeEndDate;
    }
}

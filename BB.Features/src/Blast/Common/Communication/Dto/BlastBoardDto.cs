/*
 * One board's index, rewards, status, theme name and grid type, taken from the get-data response.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Blast.Common.Communication.Dto
{
    internal class BlastBoardDto
    {
        public int index;
        public RewardDto[] rewards;
        public BlastBoardStatus status;
        public string theme_name;
        public string grid_type;
    }
}

/*
 * Internal data for one progress milestone: an id, a value, a completion flag and its rewards.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Pvp.Core.Communication.Dtos
{
    internal class PvpProgressMilestoneDto
    {
        public int id;

        public int value;

        public bool isCompleted;

        public RewardDto[] rewards;
    }
}

/*
 * Struct that pairs a completed set id with its array of reward DTOs.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Albums.Common.Communication
{
    public struct SetCompletion
    {
        public int set_id;

        public RewardDto[] rewards;
    }
}

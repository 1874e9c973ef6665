/*
 * Reward lists returned with a trivia answer; GetAll lazily yields the milestone rewards first,
 * then the big rewards.
 */
using System.Collections.Generic;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Bingo.RoomModules.Trivia.Common.Dtos
{
    internal class AnswerRewardsDto
    {
        /// <summary>
        /// Both arrays start empty, so a fresh instance enumerates nothing.
        /// </summary>
        public RewardDto[] milestoneRewards = new RewardDto[0];

        public RewardDto[] bigRewards = new RewardDto[0];


        public IEnumerable<RewardDto> GetAll()
        {
            foreach (var milestoneReward in milestoneRewards)
            {
                yield return milestoneReward;
            }

            foreach (var bigReward in bigRewards)
            {
                yield return bigReward;
            }
        }
    }
}

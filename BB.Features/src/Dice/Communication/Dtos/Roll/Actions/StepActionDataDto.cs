/*
 * Carries the payload of one step action after a roll: configuration, progress, rolls, rewards,
 * brag info, side-mission follow-ups, missions and lap counts. Its enumeration merges rewards and
 * processedRewards into one sequence, which the roll response flattens across steps.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Dice.Communication.Dtos.GetData;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Feed.Dto;

namespace BB.Features.Dice.Communication.Dtos.Roll.Actions
{
    public class StepActionDataDto : IDataEnumerator<RewardDto>
    {
        public ConfigurationDto configuration;
        public RewardDto[] rewards;
        public MinigameProgressDto progress;
        public int rolls;
        public RewardDto[] rewardSkins;
        public RewardDto[] processedRewards;
        public BragInfoDto bragInfo;
        public int goalId;
        public RewardActionViewType viewType;
        public int rollResult;
        public int id;
        public int value;
        public SideMissionsConfigurationDto nextSideMissionConfiguration;
        public SideMissionProgressDto nextSideMissionProgress;
        public SideMissionCompletionType completionType;
        public MissionRewardsDto[] missions;
        public int lap;
        public int totalLaps;

        public IEnumerable<RewardDto> Enumerate()
        {
            // The argument order sets the output order: rewards first, then processedRewards.
            return UnionRewards(rewards, processedRewards);
        }

        /// <summary>
        /// Folds the arrays into a lazy Union chain, skipping null ones; with both null the result
        /// is empty.
        /// </summary>
        private static IEnumerable<RewardDto> UnionRewards(
            params RewardDto[][] rewardsLists)
        {
            IEnumerable<RewardDto> enumerable = Enumerable.Empty<RewardDto>();
            foreach (var rewards in rewardsLists)
            {
                if (rewards != null)
                {
                    // Union drops repeats under RewardDto's default equality, so a reward equal to
                    // one already yielded appears once.
                    enumerable = enumerable.Union(rewards);
                }
            }

            return enumerable;
        }
    }
}

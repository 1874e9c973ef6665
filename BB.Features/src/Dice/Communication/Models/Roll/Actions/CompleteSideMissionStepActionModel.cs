/*
 * Roll step of type CompleteSideMission. It names the finished side mission by Id, carries its
 * processed and skin rewards and a completion type, and bundles the configuration and progress of
 * the next side mission.
 */
using System.Collections.Generic;
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Models.Rewards;

namespace BB.Features.Dice.Communication.Models.Roll.Actions
{
    public class CompleteSideMissionStepActionModel : StepActionModel
    {
        public readonly int Id;
        public readonly IReadOnlyList<RewardModel> ProcessedRewards;
        public readonly IReadOnlyList<RewardModel> RewardSkins;
        public readonly SideMissionConfigurationModel NextSideMissionConfiguration;
        public readonly SideMissionProgressModel NextSideMissionProgress;
        public readonly SideMissionCompletionType CompletionType;

        /// <summary>
        /// Here processedRewards comes before rewardSkins, while the other reward steps take skins
        /// first. Because both parameters have the same type, swapping them still compiles. The
        /// next-mission models are stored without null checks.
        /// </summary>
        public CompleteSideMissionStepActionModel(
            int id,
            IReadOnlyList<RewardModel> processedRewards,
            IReadOnlyList<RewardModel> rewardSkins,
            SideMissionConfigurationModel nextSideMissionConfiguration,
            SideMissionProgressModel nextSideMissionProgress,
            SideMissionCompletionType completionType) : base(
            StepActionType.CompleteSideMission)
        {
            this.CompletionType = completionType;
            this.Id = id;
            this.ProcessedRewards = processedRewards;
            this.RewardSkins = rewardSkins;
            this.NextSideMissionConfiguration = nextSideMissionConfiguration;
            this.NextSideMissionProgress = nextSideMissionProgress;
        }
    }
}

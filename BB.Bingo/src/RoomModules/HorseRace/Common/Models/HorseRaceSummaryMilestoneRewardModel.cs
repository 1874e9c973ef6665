/*
 * Immutable reward summary for one milestone place. It splits the given rewards into battle pass
 * rewards (additional) and all others (general).
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.HorseRace.Common.Models
{
    internal class HorseRaceSummaryMilestoneRewardModel
    {
        public readonly int Tier;
        public readonly int MilestoneNumber;
        public readonly HorseRaceMilestoneType Type;
        public readonly int Place;

        public HorseRaceSummaryMilestoneRewardModel(int tier, int milestoneNumber, HorseRaceMilestoneType type, int place,
            IReadOnlyList<RewardModel> rewards)
        {
            Tier = tier;
            MilestoneNumber = milestoneNumber;
            Type = type;
            Place = place;

            AllRewards = rewards;
            // rewards must not be null. The two filtered lists are new copies, while AllRewards
            // keeps the list passed in. For example, Credits and BattlePass give general Credits
            // and additional BattlePass.
            GeneralRewards = rewards.Where(x => x.Type != RewardType.BattlePass).ToList();
            AdditionalRewards = rewards.Where(x => x.Type == RewardType.BattlePass).ToList();
        }

        public IReadOnlyList<RewardModel> AllRewards { get; }
        public IReadOnlyList<RewardModel> GeneralRewards { get; }
        public IReadOnlyList<RewardModel> AdditionalRewards { get; }
        public bool WithAdditionalRewards => AdditionalRewards.Any();
    }
}

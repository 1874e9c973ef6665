/*
 * Immutable horse race milestone with raw and balanced positions, a type, a puddle and two reward
 * lists. The first battle pass reward of each list is picked once, at construction.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.HorseRace.Common.Models
{
    internal class HorseRaceMilestoneModel
    {
        public readonly int Number;
        public readonly int Position;
        public readonly int BalancedPosition;
        public readonly HorseRaceMilestoneType Type;
        public readonly int Puddle;
        public readonly IReadOnlyList<RewardModel> Rewards1;
        public readonly IReadOnlyList<RewardModel> Rewards2;

        public HorseRaceMilestoneModel(
            int number,
            int position,
            int balancedPosition,
            HorseRaceMilestoneType type,
            int puddle,
            IReadOnlyList<RewardModel> rewards1,
            IReadOnlyList<RewardModel> rewards2)
        {
            Number = number;
            Position = position;
            BalancedPosition = balancedPosition;
            Type = type;
            Puddle = puddle;
            Rewards1 = rewards1;
            Rewards2 = rewards2;

            // The result is null when the list is null or holds no BattlePass reward. Only the
            // first match is kept, so two battle pass rewards yield the earlier one.
            FirstPlaceAdditionalReward = Rewards1?.FirstOrDefault(x => x.Type == RewardType.BattlePass);
            SecondPlaceAdditionalReward = Rewards2?.FirstOrDefault(x => x.Type == RewardType.BattlePass);
        }

        public RewardModel FirstPlaceAdditionalReward { get; }
        public RewardModel SecondPlaceAdditionalReward { get; }
    }
}

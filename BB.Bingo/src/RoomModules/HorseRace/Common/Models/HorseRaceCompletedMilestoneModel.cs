/*
 * Immutable record of a completed horse race milestone: its tier, milestone number, place,
 * milestone type and rewards. The reward list is kept as the reference passed in.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.HorseRace.Common.Models
{
    internal class HorseRaceCompletedMilestoneModel
    {
        public readonly int Tier;
        public readonly int Milestone;
        public readonly int Place;
        public readonly HorseRaceMilestoneType Type;
        public readonly IReadOnlyList<RewardModel> Rewards;

        public HorseRaceCompletedMilestoneModel(int tier, int milestone, int place, HorseRaceMilestoneType type, IReadOnlyList<RewardModel> rewards)
        {
            Tier = tier;
            Milestone = milestone;
            Place = place;
            Type = type;
            Rewards = rewards;
        }
    }
}

/*
 * Holds one achievement shown at round summary in read-only fields: its id and display name, the
 * rewards that fly when it is collected, and the feed post used for sharing it.
 */
using System.Collections.Generic;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Achievements.RoundSummary
{
    internal class AchievementReward
    {
        public readonly int Id;
        public readonly string Name;
        public readonly IReadOnlyCollection<RewardModel> Rewards;
        public readonly FeedpostModel FeedpostModel;

        public AchievementReward(int id, string name, IReadOnlyCollection<RewardModel> rewards, FeedpostModel feedpostModel) {
            Id = id;
            Name = name;
            Rewards = rewards;
            FeedpostModel = feedpostModel;
        }
    }
}

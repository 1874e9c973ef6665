/*
 * Collects what a summary popup shows: grand rewards, milestones, quests and claim rewards. The
 * four lists are get-only and created once, so they are filled in place and Clear empties those
 * same instances.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    internal class StoryTrailSummaryModel
    {
        /// <summary>
        /// True as soon as any of the four lists has an entry; false after Clear.
        /// </summary>
        public bool IsActive =>
            GrandRewards.Any() ||
            Milestones.Any() ||
            Quests.Any() ||
            ClaimRewards.Any();

        public void Clear()
        {
            GrandRewards.Clear();
            Milestones.Clear();
            Quests.Clear();
            ClaimRewards.Clear();
        }
        
        public List<RewardModel> GrandRewards { get; } = new List<RewardModel>();
        public List<StoryTrailSummaryMilestoneModel> Milestones { get; } = new List<StoryTrailSummaryMilestoneModel>();
        public List<StoryTrailSummaryQuestModel> Quests { get; } = new List<StoryTrailSummaryQuestModel>();
        public List<RewardModel> ClaimRewards { get; } = new List<RewardModel>();
    }
}

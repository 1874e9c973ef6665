/*
 * Immutable level-reach summary. NeedShowAnimation is true only when an animation was requested
 * and rewards has items, and only the first reward is kept. Empty is a shared instance with no
 * animation and no reward.
 */
using System;
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.Communication.EndRound.Model
{
    public class ReachLevelInfo
    {
        public static readonly ReachLevelInfo Empty = new ReachLevelInfo(false, Array.Empty<RewardModel>());

        public ReachLevelInfo(bool needShowAnimation, RewardModel[] rewards)
        {
            NeedShowAnimation = needShowAnimation && !rewards.IsNullOrEmpty();
            // rewards must be non-null, since FirstOrDefault throws on null. An empty array leaves
            // Reward null.
            Reward = rewards.FirstOrDefault();
        }

        public bool NeedShowAnimation { get; }
        public RewardModel Reward { get; }
    }
}

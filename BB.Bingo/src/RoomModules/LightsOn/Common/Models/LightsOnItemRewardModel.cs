using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.LightsOn.Common.Models
{
    /// <summary>
    /// One reward of a bulb, with the amount it had before (null when the server sent none).
    /// </summary>
    internal class LightsOnItemRewardModel
    {
        public LightsOnItemRewardModel(RewardModel reward, RewardModel oldReward)
        {
            Reward = reward;
            OldReward = oldReward;
        }

        public RewardModel Reward { get; }
        public RewardModel OldReward { get; }
        public bool HasOldReward => OldReward != null;
    }
}

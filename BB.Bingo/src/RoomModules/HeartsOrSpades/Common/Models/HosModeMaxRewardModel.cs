using JetBrains.Annotations;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Common.Models
{
    /// <summary>
    /// Contains information about max possible reward for HeartsOrSpades mode.
    /// </summary>
    public class HosModeMaxRewardModel
    {
        /// <summary>
        /// Current max possible reward.
        /// </summary>
        [NotNull]
        public readonly RewardModel CurrentReward;

        /// <summary>
        /// Maximum reward that we had before, can be null.
        /// </summary>
        [CanBeNull]
        public readonly RewardModel OldReward;

        /// <summary>
        /// The index of mode
        /// </summary>
        public readonly int ModeId;

        /// <summary>
        /// currentReward is not checked here despite being marked as never null.
        /// </summary>
        public HosModeMaxRewardModel(int modeId, RewardModel currentReward, [CanBeNull] RewardModel oldReward)
        {
            ModeId = modeId;
            CurrentReward = currentReward;
            OldReward = oldReward;
        }
    }
}

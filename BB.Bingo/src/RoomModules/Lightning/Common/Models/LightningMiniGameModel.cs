/*
 * Holds one mini game's data: modes with their jackpots, initial reward batches, per-respin
 * rewards, total rewards, respin counts, the auto-spin time and a dynamic promo flag. The
 * constructor also derives RewardsCount once.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
    internal class LightningMiniGameModel
    {
        public readonly IReadOnlyList<LightningInitialRewardsBatchModel> InitialRewardsBatches;
        public readonly IReadOnlyList<LightningSpinRewardModel> SpinRewards;
        public readonly IReadOnlyList<LightningModeModel> Modes;
        public readonly IReadOnlyList<RewardModel> TotalRewards;
        public readonly int InitialRespinsNumber;
        public readonly int RespinsNumberAfterLock;
        public readonly int TimeToAutoSpinMs;
        public readonly int RewardsCount;
        public readonly bool ShowIncrementDynamicPromo;

        public LightningMiniGameModel(
            IReadOnlyList<LightningModeModel> modes,
            IReadOnlyList<LightningInitialRewardsBatchModel> initialRewardsBatches,
            IReadOnlyList<LightningSpinRewardModel> spinRewards,
            IReadOnlyList<RewardModel> totalRewards,
            int initialRespinsNumber,
            int respinsNumberAfterLock,
            int timeToAutoSpinMs,
            bool showIncrementDynamicPromo)
        {
            Modes = modes;
            InitialRewardsBatches = initialRewardsBatches;
            InitialRespinsNumber = initialRespinsNumber;
            TimeToAutoSpinMs = timeToAutoSpinMs;
            TotalRewards = totalRewards;
            ShowIncrementDynamicPromo = showIncrementDynamicPromo;
            RespinsNumberAfterLock = respinsNumberAfterLock;
            SpinRewards = spinRewards;
            // Counts the initial rewards across all batches plus the rewards across all spin
            // results. For example, batches of 3 and 1 and spins of 2 and 0 give 4 + 2 = 6. It
            // reads the fields assigned above, and it throws if either list or any inner list is
            // null.
            RewardsCount = InitialRewardsBatches.SelectMany(r => r.InitialRewards).Count() + 
                           SpinRewards.SelectMany(r => r.Rewards).Count();
        }
    }
}

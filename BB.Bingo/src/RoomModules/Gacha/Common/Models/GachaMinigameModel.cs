/*
 * Immutable minigame setup built from the DTO. It holds the timing, the spin limits, the per-spin
 * reward lists, the prizes and the current and old egg rewards. It also picks out the main and
 * additional big-win rewards.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Gacha.Common.Models
{
    public class GachaMinigameModel
    {
        public readonly int TimeLimitMs;
        public readonly int PromoSeconds;

        public readonly int MaxSpinsCount;
        public readonly int AttemptsCount;

        public readonly IReadOnlyList<IReadOnlyList<RewardModel>> Spins;
        public readonly IReadOnlyList<RewardModel> Prizes;
        
        public readonly IReadOnlyList<RewardModel> CurrentEggsRewards;
        public readonly IReadOnlyList<RewardModel> OldEggsRewards;

        public readonly RewardModel BigWinReward;
        public readonly RewardModel AdditionalBigWinReward;
        
        public GachaMinigameModel(int timeLimitS, int promoSeconds, int maxSpinsCount, 
            IReadOnlyList<IReadOnlyList<RewardModel>> spins, 
            IReadOnlyList<RewardModel> prizes,
            IReadOnlyList<RewardModel> currentBigRewards,
            IReadOnlyList<RewardModel> oldBigRewards)
        {
            // The constructor takes seconds and stores milliseconds. For example, 30 becomes
            // 30000.
            TimeLimitMs = timeLimitS * 1000;
            PromoSeconds = promoSeconds;
            MaxSpinsCount = maxSpinsCount;
            Spins = spins;
            Prizes = prizes;
            
            // There is one attempt per spin entry in the list.
            AttemptsCount = spins.Count;
            
            CurrentEggsRewards = currentBigRewards;
            OldEggsRewards = oldBigRewards;

            // currentBigRewards must hold at least one entry, or this indexing throws. The
            // additional reward is the second entry, or null when there is none.
            BigWinReward = currentBigRewards[0];
            AdditionalBigWinReward = currentBigRewards.ElementAtOrDefault(1);
        }
    }
}

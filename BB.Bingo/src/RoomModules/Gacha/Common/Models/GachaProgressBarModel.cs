/*
 * Progress bar state for the gacha badge. It holds the fill value and size, the main and optional
 * second big rewards, and the first old reward. Unlike the size and show flag, the reward fields
 * and the value can be changed after construction.
 */
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Gacha.Common.Models
{
    public class GachaProgressBarModel
    {
        public readonly bool ShowProgressBar;
        public readonly int ProgressBarSize;

        public RewardModel BigWinReward;
        public RewardModel AdditionalBigWinReward;
        public RewardModel OldBigWinReward;
        public int ProgressBarValue;
        public GachaProgressBarModel(int progressBarValue, int progressBarSize, RewardModel[] bigRewards, RewardModel oldBigWinReward, bool showProgressBar)
        {
            ProgressBarValue = progressBarValue;
            ProgressBarSize = progressBarSize;
           
            // bigRewards must not be empty. The collector builds this model only when
            // currentBigRewards has entries.
            BigWinReward = bigRewards[0];
            AdditionalBigWinReward = bigRewards.ElementAtOrDefault(1);
            
            OldBigWinReward = oldBigWinReward;
            ShowProgressBar = showProgressBar;
        }
    }
}

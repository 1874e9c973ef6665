/*
 * Read-only list of rewards tied to one respin number; LightningMiniGameModel counts these rewards
 * into its RewardsCount.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
    internal class LightningSpinRewardModel
    {
        public readonly int RespinNumber;
        public readonly IReadOnlyList<LightningRewardModel> Rewards;
        
        public LightningSpinRewardModel(
            int respinNumber,
            IReadOnlyList<LightningRewardModel> rewards)
        {
            RespinNumber = respinNumber;
            Rewards = rewards;
        }
    }
}

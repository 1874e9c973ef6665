/*
 * Processor data carrying the reached city level and its rewards. The progress update node treats
 * the mere presence of this data as a level-up.
 */
using BB.Features.Models.Rewards;
using BB.Slots.Common.Flow.Modules.Common.Processors;

namespace BB.Slots.Common.Flow.Modules.CityProgress.Data
{
    public class CityLevelUpData : IFlowProcessorData
    {
        public readonly int CurrentLevel;
        public readonly RewardModel[] Rewards;
        
        public CityLevelUpData(int currentLevel, RewardModel[] rewards)
        {
            CurrentLevel = currentLevel;
            Rewards = rewards;
        }
    }
}

/*
 * Immutable snapshot for a dice widget. It holds the current mission's progress and number, the
 * last mission's number, and reward lists for both missions, all fixed in the constructor.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.Dice.Communication.Models.Common
{
    public class DiceWidgetDataModel
    {
        public readonly int CurrentMissionProgress;
        public readonly int CurrentMissionNumber;
        public readonly int LastMissionNumber;
        public readonly IReadOnlyList<RewardModel> CurrentMissionRewards;
        public readonly IReadOnlyList<RewardModel> LastMissionRewards;
        
        /// <summary>
        /// Values are stored as passed; nothing checks progress against the mission numbers or the
        /// two numbers against each other.
        /// </summary>
        public DiceWidgetDataModel(int currentMissionProgress, int currentMissionNumber, int lastMissionNumber, IReadOnlyList<RewardModel> currentMissionRewards, IReadOnlyList<RewardModel> lastMissionRewards)
        {
            CurrentMissionProgress = currentMissionProgress;
            CurrentMissionNumber = currentMissionNumber;
            LastMissionNumber = lastMissionNumber;
            CurrentMissionRewards = currentMissionRewards;
            LastMissionRewards = lastMissionRewards;
        }
    }
}

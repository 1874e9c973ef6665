/*
 * Result of one dice throw in one of two shapes: a maintenance-only result, or a full result with
 * item progress, dice values, pin steps, tier and other rewards, the tier change flag and whether
 * the last dice was used.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.DiceMetaChallange.Infrastructure.Models
{
    internal class ThrownDiceResultModel
    {
        public readonly bool IsLastDiceUsed;
        public readonly bool IsMaintenancePopupsActive;
        public readonly DiceMetaItemsProgressModel ItemsProgressModel;
        public readonly IReadOnlyList<int> Dices;
        public readonly IReadOnlyList<PinStepModel> Steps;
        public readonly IReadOnlyList<RewardModel> ProcessedTierRewards;
        public readonly IReadOnlyList<RewardModel> ProcessedRewards;
        public readonly bool TierChanged;

        /// <summary>
        /// Maintenance shape: only this flag is set, and every other field stays null or false, so
        /// readers must check IsMaintenancePopupsActive before touching the rest.
        /// </summary>
        public ThrownDiceResultModel(bool isMaintenancePopupsActive) =>
            IsMaintenancePopupsActive = isMaintenancePopupsActive;

        /// <summary>
        /// Full shape: the maintenance flag stays false, and every list is stored as given.
        /// </summary>
        public ThrownDiceResultModel(
            DiceMetaItemsProgressModel itemsProgressModel,
            IReadOnlyList<int> dices,
            IReadOnlyList<PinStepModel> steps,
            IReadOnlyList<RewardModel> processedTierRewards,
            IReadOnlyList<RewardModel> processedRewards,
            bool tierChanged,
            bool isLastDiceUsed)
        {
            IsLastDiceUsed = isLastDiceUsed;
            ItemsProgressModel = itemsProgressModel;
            Dices = dices;
            Steps = steps;
            ProcessedTierRewards = processedTierRewards;
            ProcessedRewards = processedRewards;
            TierChanged = tierChanged;
        }
    }
}

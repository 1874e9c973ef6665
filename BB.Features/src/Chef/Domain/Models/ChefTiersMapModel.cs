/*
 * Immutable snapshot of the tier map: the last completed tier id, current progress, the points
 * total and the ordered tiers, with a lookup from tier id to array position.
 */
using System;

namespace BB.Features.Chef.Domain.Models
{
    internal class ChefTiersMapModel
    {
        public readonly int LastCompletedTierId;
        public readonly float CurrentTierProgress;
        public readonly int PointsAmount;
        public readonly ChefTierModel[] Tiers;

        /// <summary>
        /// currentTierProgress arrives as an int and is widened into the float field, so no
        /// fractional progress can reach this model.
        /// </summary>
        public ChefTiersMapModel(int lastCompletedTierId, int currentTierProgress, int pointsAmount, ChefTierModel[] tiers)
        {
            LastCompletedTierId = lastCompletedTierId;
            CurrentTierProgress = currentTierProgress;
            PointsAmount = pointsAmount;
            Tiers = tiers;
        }

        /// <summary>
        /// Scans Tiers in order and throws ArgumentOutOfRangeException instead of returning -1.
        /// Example: tiers with ids {3, 5, 8} and tierId 5 give 1.
        /// </summary>
        public int GetTierIndexById(int tierId)
        {
            var tierIndex = Array.FindIndex(Tiers, m => m.Id == tierId);
            if (tierIndex == -1)
            {
                throw new ArgumentOutOfRangeException($"[ChefTiersMapModel] Can't find Chef Tier with id: {tierId}");
            }
            return tierIndex;
        }
    }
}

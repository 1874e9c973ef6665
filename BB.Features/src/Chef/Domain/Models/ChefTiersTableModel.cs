/*
 * Immutable tier table snapshot: the last completed tier id and the tiers, with the same
 * id-to-index lookup as ChefTiersMapModel.
 */
using System;

namespace BB.Features.Chef.Domain.Models
{
    internal class ChefTiersTableModel
    {
        public readonly int LastCompletedTierId;
        public readonly ChefTierModel[] Tiers;

        public ChefTiersTableModel(int lastCompletedTierId, ChefTierModel[] tiers)
        {
            LastCompletedTierId = lastCompletedTierId;
            Tiers = tiers;
        }

        /// <summary>
        /// Returns the index of the first tier with this id; an unknown id throws
        /// ArgumentOutOfRangeException, so callers never receive -1.
        /// </summary>
        public int GetTierIndexById(int tierId)
        {
            var tierIndex = Array.FindIndex(Tiers, m => m.Id == tierId);
            if (tierIndex == -1)
            {
                throw new ArgumentOutOfRangeException($"[ChefTiersTableModel] Can't find Chef Tier with id: {tierId}");
            }
            return tierIndex;
        }
    }
}

/*
 * Holds a round's number, theme name and tiers, and derives from the tiers its completion,
 * fractional progress, total symbols spent and a promo reward. IsCompleted, Progress and
 * SymbolsSpent are recomputed from the tier states on every read. CurrentRoundPromo is computed
 * once, in the constructor.
 */
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Features.Craft.Common.Models
{
    internal class CraftRoundModel
    {
        #region Fields
        
        public readonly int RoundNumber;
        public readonly string RoundThemeName;
        public readonly CraftTierModel[] Tiers;
        
        #endregion
        
        #region Constructors
        
        public CraftRoundModel
            (
                int roundNumber,
                string roundThemeName,
                CraftTierModel[] tiers
            )
        {
            RoundNumber = roundNumber;
            RoundThemeName = roundThemeName;
            Tiers = tiers;

            // Looks only at the last tier's RewardViews and takes the first MarketPromo entry. The
            // null-conditionals make the result null when tiers are null or empty, or when no such
            // reward exists.
            CurrentRoundPromo = Tiers?.LastOrDefault()?.RewardViews?
                .FirstOrDefault(rv => rv.Type == RewardType.MarketPromo);
        }
        
        #endregion
        
        #region Properties
        
        public RewardModel CurrentRoundPromo { get; }
        public bool IsFirst => RoundNumber == 1;
        /// <summary>
        /// All returns true for an empty array, so a round with no tiers counts as completed and
        /// Progress returns 1 without dividing.
        /// </summary>
        public bool IsCompleted => Tiers.All(x => x.State == CraftTierState.Completed);
        /// <summary>
        /// Each completed tier counts 1, the current tier adds its spent fraction, and the sum is
        /// divided by the tier count. With 4 tiers, 1 completed and the active one at 30 of 60
        /// symbols, the result is (1 + 0.5) / 4 = 0.375.
        /// </summary>
        public float Progress => IsCompleted
            ? 1.0f
            : (Tiers.Count(x => x.State == CraftTierState.Completed) + (float)CurrentTier.SymbolsSpent / CurrentTier.SymbolsToComplete) / Tiers.Length;
        public int SymbolsSpent => Tiers.Sum(x => x.SymbolsSpent);
        /// <summary>
        /// Prefers the active tier, then the last completed one, then the first locked one.
        /// SingleOrDefault throws if more than one tier is Active, so at most one may be.
        /// </summary>
        private CraftTierModel CurrentTier => 
            Tiers.SingleOrDefault(x => x.State == CraftTierState.Active) ??
            Tiers.LastOrDefault(x => x.State == CraftTierState.Completed)
            ?? Tiers.FirstOrDefault(x => x.State == CraftTierState.Locked);
        
        #endregion
    }
}

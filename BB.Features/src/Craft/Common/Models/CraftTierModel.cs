/*
 * Immutable snapshot of one craft tier, used for both the current round and the processed rounds.
 * Clone copies it with selected values replaced, and the short Clone overload changes only the
 * symbols spent and, optionally, the state. VisibleRewardViews drops market-promo rewards in the
 * constructor, so every clone recomputes it. TierProgressOffset places the tier on a 0 to 1 scale
 * by dividing its number by the tier count.
 */
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.Craft.Common.Models
{
    public class CraftTierModel
    {
        public readonly int TierNumber;
        public readonly int MaxTierNumber;
        public readonly int SymbolsSpent;
        public readonly int SymbolsToComplete;
        public readonly int TotalSymbolsToComplete;
        public readonly CraftTierState State;
        public readonly RewardModel[] RewardViews;
        public readonly RewardModel[] VisibleRewardViews;

        public CraftTierModel(int tierNumber, int maxTierNumber, int symbolsSpent, int symbolsToComplete, int totalSymbolsToComplete, CraftTierState state, RewardModel[] rewardViews)
        {
            TierNumber = tierNumber;
            MaxTierNumber = maxTierNumber;
            SymbolsSpent = symbolsSpent;
            SymbolsToComplete = symbolsToComplete;
            TotalSymbolsToComplete = totalSymbolsToComplete;
            State = state;
            RewardViews = rewardViews;
            // Filtered once at construction. rewardViews must be non-null, or Where throws
            // ArgumentNullException.
            VisibleRewardViews = rewardViews.Where(rv => rv.Type != RewardType.MarketPromo).ToArray();
        }

        /// <summary>
        /// The progress determiner's form: the tier's progress is the symbols spent on it.
        /// </summary>
        public CraftTierModel Clone(int newProgress, CraftTierState? state = null) =>
            Clone(symbolsSpent: newProgress, state: state);

        public CraftTierModel Clone(
            int? tierNumber = null,
            int? maxTierNumber = null,
            int? symbolsSpent = null,
            int? symbolsToComplete = null,
            int? totalSymbolsToComplete = null,
            CraftTierState? state = null,
            RewardModel[] rewardViews = null)
        {
            // Arguments left null keep the current values. An empty rewardViews array also counts
            // as not given, so a clone can never clear its rewards.
            return new CraftTierModel(
                tierNumber ?? TierNumber,
                maxTierNumber ?? MaxTierNumber,
                symbolsSpent ?? SymbolsSpent,
                symbolsToComplete ?? SymbolsToComplete,
                totalSymbolsToComplete ?? TotalSymbolsToComplete,
                state ?? State,
                !rewardViews.IsNullOrEmpty() ? rewardViews : RewardViews);
        }

        public bool IsFirst => TierNumber == 1;

        /// <summary>
        /// With 4 tiers, tier 1 gives 0.25 and tier 3 gives 0.75, while tier 4 is the last and
        /// returns 1 directly.
        /// </summary>
        public float TierProgressOffset
        {
            get
            {
                if (!IsLast)
                {
                    // Both casts make this a float division. Integer division would give 0 for
                    // every tier before the last.
                    return (float)TierNumber / (float)MaxTierNumber;
                }

                return 1f;
            }
        }

        /// <summary>
        /// Compares against MaxTierNumber, which the converter sets to the tier count, so it holds
        /// only when tiers are numbered 1 to n.
        /// </summary>
        public bool IsLast => TierNumber == MaxTierNumber;
    }
}

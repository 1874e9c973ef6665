/*
 * Reward with a type, an amount and an item id, plus a comparer that treats rewards as equal when
 * all three fields and the runtime type match.
 */
using System;
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.FtueRound.Models
{
    public class FtueReward
    {
        public readonly RewardType Type;

        public readonly int Amount;

        public readonly int ItemId;

        public FtueReward(RewardType type, int amount, int itemId)
        {
            Type = type;
            Amount = amount;
            ItemId = itemId;
        }

        /// <summary>
        /// The comparer applies only where it is passed explicitly; plain List.Remove and Equals
        /// still compare references.
        /// </summary>
        public static IEqualityComparer<FtueReward> EqualityComparer { get; } = new FtueRewardEqualityComparer();

        private sealed class FtueRewardEqualityComparer : IEqualityComparer<FtueReward>
        {
            public bool Equals(FtueReward x, FtueReward y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (ReferenceEquals(x, null)) return false;
                if (ReferenceEquals(y, null)) return false;
                // The runtime types must match exactly, so a subclass instance never equals a base
                // instance.
                if (x.GetType() != y.GetType()) return false;
                return x.Type == y.Type && x.Amount == y.Amount && x.ItemId == y.ItemId;
            }

            public int GetHashCode(FtueReward obj)
            {
                unchecked
                {
                    // Mixes the fields as ((type*397)^amount)*397^itemId, and unchecked lets any
                    // overflow wrap instead of throwing.
                    var hashCode = (int) obj.Type;
                    hashCode = (hashCode * 397) ^ obj.Amount;
                    hashCode = (hashCode * 397) ^ obj.ItemId;
                    return hashCode;
                }
            }
        }
    }
}

/*
 * Collection item with fixed catalogue data, mutable ownership state (amount, seen, collected) and
 * a back-reference to its TierCollection. Charge and Actualize update the amount and mark the item
 * collected, and CompareTo orders items by cost and then by Id for sorting.
 */
using BB.Features.City.Models;
using System;

namespace BB.Features.Models.Collections
{
    public class CollectionItem : IComparable<CollectionItem>
    {
        public readonly int Id;    
        public readonly string Name;    
        public readonly string Description;
        public readonly int Number;
        public readonly double Cost;
        public readonly CityTier CityTier;
        public readonly bool IsUnicornable;
        public readonly CollectionGiftType GiftType;
        public readonly bool IsShadow;
        public readonly bool IsChest;
        public readonly SlotsGameType SlotsGameType;
        public readonly int CollectionNumber;

        public long Amount;
        public bool IsSeenByUser;
        public bool IsCollected;

        /// <summary>
        /// Set by the TierCollection constructor for every item it receives; a later TierCollection
        /// built over the same item overwrites it.
        /// </summary>
        public TierCollection TierCollection;

        public CollectionItem(
            int id,
            string name,
            string description,
            int number,
            double cost,
            CityTier cityTier,
            bool isUnicornable,
            bool isSeenByUser,
            bool isCollected,
            CollectionGiftType giftType,
            bool isShadow,
            bool isChest,
            SlotsGameType slotsGameType,
            long amount,
            int collectionNumber)
        {
            this.Id = id;
            this.Name = name;
            this.Description = description;
            this.Number = number;
            this.Cost = cost;
            this.CityTier = cityTier;
            this.IsUnicornable = isUnicornable;
            this.IsSeenByUser = isSeenByUser;
            this.IsCollected = isCollected;
            this.GiftType = giftType;
            this.IsShadow = isShadow;
            this.IsChest = isChest;
            this.SlotsGameType = slotsGameType;
            this.Amount = amount;
            this.CollectionNumber = collectionNumber;
        }

        /// <summary>
        /// Based on Amount only, independent of IsCollected.
        /// </summary>
        public bool Exists => this.Amount > 0;
        
        /// <summary>
        /// Adds to the current amount and marks the item seen; for example, Amount 2 and Charge(3)
        /// give Amount 5, with the item seen and collected.
        /// </summary>
        public void Charge(long amount)
        {
            this.IsSeenByUser = true;
            this.Actualize(this.Amount + amount);
        }

        /// <summary>
        /// Replaces the amount and sets IsCollected whatever the value, so Actualize(0) leaves
        /// IsCollected true while Exists is false.
        /// </summary>
        public void Actualize(long amount)
        {
            this.Amount = amount;
            this.IsCollected = true;
        }

        /// <summary>
        /// Cost decides first and Id breaks ties, and 0 is returned only when both are equal. For
        /// example, costs 5 and 10 give a negative result, and equal costs with Ids 3 and 7 also
        /// give a negative result.
        /// </summary>
        public int CompareTo(CollectionItem other)
        {
            int result = 0;
            int compareCost = Cost.CompareTo(other.Cost);
            if (compareCost != 0)
            {
                result = compareCost;
            }
            else
            {
                int compareId = this.Id.CompareTo(other.Id);
                if (compareId != 0)
                {
                    result = compareId;
                }
            }

            return result;
        }

        public override string ToString()
        {
            return $"{nameof(this.Name)}: {this.Name}, {nameof(this.Id)}: {this.Id}, {nameof(this.Amount)}: {this.Amount}";
        }
    }
}

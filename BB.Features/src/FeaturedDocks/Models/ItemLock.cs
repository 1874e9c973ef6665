/*
 * Describes an immutable card lock of one of three kinds: a level lock, a city lock, or the shared
 * NoLockItem. Equality is by value over type, level and city, so equal locks built in different
 * places match.
 */
using System;

namespace BB.Features.FeaturedDocks.Models
{
    /// <summary>
    /// What keeps a card locked: a player level to reach or a city to complete first, or nothing.
    /// </summary>
    public class ItemLock : IEquatable<ItemLock>
    {
        /// <summary>
        /// The parameterless constructor is private and used only here, so this is the only None
        /// lock. Equals still compares by value, so callers need not test it by reference.
        /// </summary>
        public static readonly ItemLock NoLockItem = new ItemLock();

        public readonly ItemLockType Type;
        public readonly int UnlockLevel;
        public readonly string UnlockCity;

        public ItemLock(int unlockLevel)
        {
            Type = ItemLockType.Level;
            UnlockLevel = unlockLevel;
        }

        /// <summary>
        /// A city lock leaves UnlockLevel at 0, and a level lock leaves UnlockCity null. Those
        /// defaults take part in equality and hashing.
        /// </summary>
        public ItemLock(string unlockCity)
        {
            Type = ItemLockType.City;
            UnlockCity = unlockCity;
        }

        private ItemLock()
        {
            Type = ItemLockType.None;
        }

        public bool Equals(ItemLock other)
        {
            return other is not null && Type == other.Type && UnlockLevel == other.UnlockLevel
                && string.Equals(UnlockCity, other.UnlockCity);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ItemLock);
        }

        public override int GetHashCode()
        {
            // unchecked makes the multiply-and-XOR wrap around rather than throw, even when the
            // build checks arithmetic overflow.
            unchecked
            {
                var hashCode = (int)Type;
                hashCode = (hashCode * 397) ^ UnlockLevel;
                hashCode = (hashCode * 397) ^ (UnlockCity != null ? UnlockCity.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}

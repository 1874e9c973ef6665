/*
 * Holds one pantry pass: an id, an amount, an end time and a duration, plus a check of whether it
 * is still running against Time.Now. Equality and hashing use Id, Amount and Duration but not
 * EndTime, so two passes that differ only in end time compare equal and hash the same.
 */
using System;

namespace BB.Features.Chef.Domain.Models
{
    public class ChefPantryPassModel : IEquatable<ChefPantryPassModel>
    {
        public ChefPantryPassModel(string id, int amount, DateTime endTime, TimeSpan duration)
        {
            Id = id;
            Amount = amount;
            EndTime = endTime;
            Duration = duration;
        }

        public readonly string Id;
        public readonly int Amount;
        public readonly DateTime EndTime;
        public readonly TimeSpan Duration;

        /// <summary>
        /// Active only while the amount is positive and the end time is still ahead; an amount of
        /// zero, or an end time equal to now, counts as inactive.
        /// </summary>
        public bool IsActive => (Amount > 0) && (EndTime > Time.Now);

        public bool Equals(ChefPantryPassModel other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // EndTime is left out here, matching GetHashCode, which hashes only these same three
            // fields.
            return (Id == other.Id) && (Amount == other.Amount) && (Duration == other.Duration);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The runtime types must match exactly, so a subclass instance never equals a base
            // instance through this overload.
            if (obj.GetType() != base.GetType())
                return false;

            return Equals((ChefPantryPassModel)obj);
        }

        public override int GetHashCode()
        {
            // Combines the three fields with the multiply-by-397-and-XOR pattern; a null Id
            // contributes 0.
            return ((Id != null ? Id.GetHashCode() : 0) * 397 ^ Amount) * 397 ^ Duration.GetHashCode();
        }
    }
}

/*
 * Timer with a type and an end date that compares by value, so instances with equal Type and
 * EndDate are equal and hash alike.
 */
using System;
using BB.Features.Piggy.Common.Communication.Dto;

namespace BB.Features.Models.Piggy
{
    public class PiggyTimerModel : IEquatable<PiggyTimerModel>
    {
        public PiggyTimerType Type;
        public long EndDate;

        public bool Equals(PiggyTimerModel other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Type == other.Type && EndDate == other.EndDate;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type, so a subclass instance never equals a base instance
            // even with matching fields.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((PiggyTimerModel) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // E.g. a type whose value is 2 contributes 794, XORed with EndDate's hash; both
                // fields are mutable, so changing one after use as a hash key moves its hash.
                return ((int) Type * 397) ^ EndDate.GetHashCode();
            }
        }
    }
}

/*
 * Value snapshot of a city's star progress. It combines the current star count and progress from a
 * StarsProgressItem with the milestone layout from a StarsProgressModel. Milestones are 1-based
 * counts: the last milestone equals the length of Milestones, and Milestone clamps Stars to it.
 * The shared Unavailable instance leaves every field at its default, with IsAvailable false and
 * Milestones null. Equality and hashing cover every field, and Milestones is compared element by
 * element, so two snapshots built separately with the same values compare equal.
 */
using BB.Features.City.Models;
using BB.Features.Models.Collections;
using System;
using System.Linq;

namespace BB.Features.Stars.Models
{
    public class StarsProgressInfo : IEquatable<StarsProgressInfo>
    {
        /// <summary>
        /// Compared against Stars directly, so IsAtFirstMilestone means exactly one star.
        /// </summary>
        public const int FirstMilestone = 1;

        public readonly long Stars;
        public readonly int Progress;
        public readonly int CompleteProgress;
        public readonly int[] Milestones;
        public readonly int UnlockMilestone;
        public readonly bool IsAvailable;
        
        /// <summary>
        /// The milestone count doubles as the last milestone's number; with Milestones {a, b, c} it
        /// is 3.
        /// </summary>
        public int LastMilestone => Milestones.Length;
        public bool IsAtFirstMilestone => Stars == FirstMilestone;
        public bool IsAtLastMilestone => Stars == LastMilestone;
        public bool HasUnlockMilestone => UnlockMilestone > 0;
        /// <summary>
        /// Clamps the star count to the last milestone: with 3 milestones, Stars 5 gives 3 and
        /// Stars 2 gives 2.
        /// </summary>
        public int Milestone => Math.Min((int) Stars, LastMilestone);
        
        /// <summary>
        /// Built by the private constructor, so every field keeps its default value: Stars 0,
        /// Milestones null, UnlockMilestone 0, IsAvailable false.
        /// </summary>
        public static readonly StarsProgressInfo Unavailable = new StarsProgressInfo();

        private StarsProgressInfo()
        {
        }

        /// <summary>
        /// Only this constructor sets IsAvailable to true, so every instance made from real
        /// progress counts as available.
        /// </summary>
        public StarsProgressInfo(StarsProgressItem currentProgress, StarsProgressModel progressConfig, int unlockMilestone)
        {
            Stars = currentProgress.StarsAmount;
            Progress = currentProgress.Progress;
            CompleteProgress = progressConfig.CompleteProgress;
            Milestones = progressConfig.Milestones;
            UnlockMilestone = unlockMilestone;
            IsAvailable = true;
        }

        /// <summary>
        /// Two null Milestones arrays count as equal, and one null with one non-null does not;
        /// otherwise the arrays must match element by element in order.
        /// </summary>
        public bool Equals(StarsProgressInfo other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return Stars == other.Stars
                   && Progress == other.Progress
                   && CompleteProgress == other.CompleteProgress
                   && ((Milestones == null && other.Milestones == null)
                       || (Milestones != null && other.Milestones != null && Milestones.SequenceEqual(other.Milestones)))
                   && UnlockMilestone == other.UnlockMilestone
                   && IsAvailable == other.IsAvailable;
        }

        /// <summary>
        /// Combines the fields by multiplying by 397 and XOR-ing, inside unchecked so overflow
        /// wraps instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Stars.GetHashCode();
                hashCode = (hashCode * 397) ^ Progress;
                hashCode = (hashCode * 397) ^ CompleteProgress;
                // Hashes the milestones in order, matching the comparison in Equals.
                hashCode = (hashCode * 397) ^ (Milestones != null ? Milestones.Aggregate(0, (h, m) => (h * 397) ^ m) : 0);
                hashCode = (hashCode * 397) ^ UnlockMilestone;
                hashCode = (hashCode * 397) ^ IsAvailable.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// The exact runtime type must match, so an instance of a derived type never equals a base
        /// instance through this overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            
            return Equals((StarsProgressInfo) obj);
        }
    }
}

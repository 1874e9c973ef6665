using System;

namespace BB
{
    /// <summary>
    /// Represents an immutable range of integers of the form [from, to]
    /// </summary>
    public class IntRange
    {
        /// <summary>
        /// Represents an empty range
        /// </summary>
        public static readonly IntRange Empty = new IntRange();

        /// <summary>
        /// Inclusive first number in the range
        /// </summary>
        public readonly int From;
        
        /// <summary>
        /// Inclusive last number in the range
        /// </summary>
        public readonly int To;

        /// <summary>
        /// Returns false when the range is "empty", meaning that no information was supplied
        /// </summary>
        public readonly bool HasValue;

        /// <summary>
        /// Default ctor, for internal use
        /// </summary>
        private IntRange()
        {
            // Empty keeps From and To at 0 with HasValue false, so callers must check HasValue
            // before trusting the bounds.
            HasValue = false;
        }

        /// <summary>
        /// Construct a new range
        /// </summary>
        /// <exception cref="ArgumentException">If from > to</exception>
        public IntRange(int from, int to)
        {
            // Validation runs before any field is set, so a rejected pair never yields an
            // instance.
            ValidateRange(from, to);
            From = from;
            To = to;
            HasValue = true;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return $"Range: {From}..{To}";
        }

        /// <summary>
        /// Returns a new range equal to this one, only fit to [min, max]
        /// </summary>
        public IntRange Fit(int min, int max)
        {
            // Each bound is clamped on its own, so a range wholly outside [min, max] collapses to
            // one point, e.g. 10..20 fit to 0..5 becomes 5..5.
            int newFrom = From;
            int newTo = To;
 
            if (From < min)
            {
                newFrom = min;
            }
            if (From > max)
            {
                newFrom = max;
            }
            if (To < min)
            {
                newTo = min;
            }
            if (To > max)
            {
                newTo = max;
            }
 
            // If min is greater than max the clamped bounds can cross and this constructor throws.
            return new IntRange(newFrom, newTo);
        }

        /// <summary>
        /// Expands the range by the number of values from both sides
        /// </summary>
        /// <param name="delta">What to add and subtract to expand the range</param>
        public IntRange Widen(int delta)
        {
            return Widen(delta, delta);
        }

        /// <summary>
        /// Expands the range by the number of values from both sides - to the minus side and from + side accordingly
        /// </summary>
        /// <param name="dFrom">What to subtract from</param>
        /// <param name="dTo">What to add to</param>
        /// <returns></returns>
        public IntRange Widen(int dFrom, int dTo)
        {
            // Negative deltas narrow the range and throw once From passes To; the sums are
            // unchecked, so an int near its limits wraps around.
            return new IntRange(From - dFrom, To + dTo);
        }

        /// <summary>
        /// Returns true is the value is in the inclusive range
        /// </summary>
        public bool IsIn(int value)
        {
            // Both ends are inclusive, so 3..3 holds exactly one value; on Empty this tests
            // against 0..0.
            return From <= value && value <= To;
        }
        
        private static void ValidateRange(int from, int to)
        {
            if (from > to)
            {
                throw new ArgumentException($"{from}..{to} is an invalid range");
            }
        }
    }
}

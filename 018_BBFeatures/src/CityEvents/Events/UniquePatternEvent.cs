using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.CityEvents.Events
{
    /// <summary>
    /// Event compared by its winning patterns.
    /// </summary>
    public class UniquePatternEvent : CityEvent, IEquatable<UniquePatternEvent>
    {
        public Dictionary<string, string> winning_patterns;

        public bool Equals(UniquePatternEvent other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Checks only that every pattern here exists in other with the same value, so extra
            // patterns in other are ignored and a.Equals(b) may differ from b.Equals(a). A null
            // dictionary on either side throws.
            return winning_patterns.All(
                kvp => other.winning_patterns.TryGetValue(kvp.Key, out var value) && value == kvp.Value);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((UniquePatternEvent) obj);
        }

        /// <summary>
        /// Hashes the dictionary reference, not its contents.
        /// </summary>
        public override int GetHashCode()
        {
            if (winning_patterns == null)
            {
                return 0;
            }
            return winning_patterns.GetHashCode();
        }
    }
}

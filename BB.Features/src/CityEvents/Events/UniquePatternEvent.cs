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

            // Checks that both hold the same number of patterns and that every pattern here exists
            // in other with the same value. A null
            // dictionary on either side throws.
            return winning_patterns.Count == other.winning_patterns.Count && winning_patterns.All(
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
        /// Hashes the dictionary contents, independent of their order.
        /// </summary>
        public override int GetHashCode()
        {
            if (winning_patterns == null)
            {
                return 0;
            }
            return unchecked(winning_patterns.Aggregate(0,
                (h, kvp) => h ^ (kvp.Key.GetHashCode() * 31 + (kvp.Value?.GetHashCode() ?? 0))));
        }
    }
}

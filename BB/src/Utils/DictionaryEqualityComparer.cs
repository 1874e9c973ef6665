/*
 * Compares read-only dictionaries by key set and per-key values, using the supplied or default
 * value comparer, and hashes them from keys and values independently of order.
 */
using System.Collections.Generic;
using System.Linq;

namespace BB.Utils
{
    /// <inheritdoc />
    /// <summary>
    /// Compares dictionaries based on value equality
    /// </summary>
    public class DictionaryEqualityComparer<TK, TV> : IEqualityComparer<IReadOnlyDictionary<TK, TV>>
    {
        private readonly IEqualityComparer<TV> _comparer;

        public DictionaryEqualityComparer(IEqualityComparer<TV> comparer = null)
        {
            _comparer = comparer ?? EqualityComparer<TV>.Default;
        }

        public bool Equals(IReadOnlyDictionary<TK, TV> x, IReadOnlyDictionary<TK, TV> y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            
            if (x == null || y == null)
            {
                return false;
            }

            return CompareDictionaryByPairs(x, y);
        }

        public int GetHashCode(IReadOnlyDictionary<TK, TV> dict)
        {
            // Keys hash with their own GetHashCode, not the dictionary's key comparer. XOR removes
            // order but lets values cancel: keys 1,2 and values 1,2 give 3 ^ 3 = 0.
            return dict.Keys.Aggregate(0, (h, r) => h ^ r.GetHashCode()) ^
                   dict.Values.Aggregate(0, (h, r) => h ^ _comparer.GetHashCode(r));
        }

        private bool CompareDictionaryByPairs(IReadOnlyDictionary<TK, TV> x, IReadOnlyDictionary<TK, TV> y)
        {
            // Equal counts plus every key of x found in y with an equal value means the key sets
            // match; ContainsKey uses y's own key comparer.
            if (x.Keys.Count() != y.Keys.Count())
            {
                return false;
            }

            foreach (var k in x.Keys)
            {
                if (!y.ContainsKey(k))
                {
                    return false;
                }

                if (!_comparer.Equals(x[k], y[k]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}

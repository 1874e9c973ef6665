/*
 * Compares arrays element by element, in order, using the supplied element comparer or the default
 * one, and hashes them by XOR of the element hashes, so arrays that compare equal always share a
 * hash.
 */
using System.Collections.Generic;
using System.Linq;

namespace BB.Utils
{
    /// <inheritdoc />
    /// <summary>
    /// Compares arrays based on value equality
    /// </summary>
    public class ArrayEqualityComparer<T> : IEqualityComparer<T[]>
    {
        private readonly IEqualityComparer<T> _comparer;

        public ArrayEqualityComparer(IEqualityComparer<T> comparer = null)
        {
            _comparer = comparer ?? EqualityComparer<T>.Default;
        }

        public bool Equals(T[] x, T[] y)
        {
            if (x == y)
            {
                return true;
            }
            
            if (x == null || y == null)
            {
                return false;
            }

            return x.SequenceEqual(y, _comparer);
        }

        public int GetHashCode(T[] obj)
        {
            // XOR ignores order and lets equal elements cancel: [1,2] and [2,1] hash alike though
            // Equals tells them apart, and [5,5] hashes to 0.
            return obj.Aggregate(0, (h, r) => h ^ _comparer.GetHashCode(r));
        }
    }
}

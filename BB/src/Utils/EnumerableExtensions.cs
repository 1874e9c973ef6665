/*
 * Collects LINQ-style helpers for sequences and collections: null-tolerant checks and projections,
 * joins, a set intersection, batching, index search, key-based min, max, distinct and equality,
 * and conversions to arrays, lists, sets, queues and stacks. The key-based helpers wrap a key
 * selector in one of the two nested comparers, so the key, not the element, decides equality,
 * hashing and order. The collection overloads pass Count to ToArray or ToList so the result is
 * allocated once at its final size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace BB.Utils
{
    public static class EnumerableExtensions
    {
        public static void AddRangeSafe<T>(this List<T> list, IEnumerable<T> items)
        {
            if (items == null)
                return;

            list.AddRange(items);
        }

        /// <summary>
        /// Every element of source is still pulled. Once the token is cancelled, the remaining
        /// elements are read but not yielded, so cancellation shortens the output, not the
        /// enumeration.
        /// </summary>
        public static IEnumerable<TResult> UntilNotCancelled<TResult>(this IEnumerable<TResult> source, CancellationToken token)
        {
            foreach (var result in source)
            {
                if (!token.IsCancellationRequested)
                    yield return result;
            }
        }
        
        public static bool IsNullOrEmpty<T>(this IReadOnlyCollection<T> items)
        {
            return items == null || items.Count == 0;
        }

        /// <summary>
        /// Any() reads at most the first element, so a lazy sequence starts to run but is not
        /// walked to its end.
        /// </summary>
        public static bool IsNullOrEmpty<TSource>(this IEnumerable<TSource> source)
        {
            return source == null || !source.Any();
        }

        /// <summary>
        /// In this non-generic form, an ICollection answers by Count and anything else by taking
        /// one step of a fresh enumerator.
        /// </summary>
        public static bool IsNullOrEmpty(this IEnumerable source)
        {
            if (source == null)
                return true;

            if (source is ICollection collection)
                return collection.Count == 0;

            var enumerator = source.GetEnumerator();
            var hasItems = enumerator.MoveNext();
            return !hasItems;
        }

        /// <summary>
        /// On a null collection this throws, because Count is read directly; use IsNullOrEmpty
        /// where null is possible.
        /// </summary>
        public static bool Any<T>(this IReadOnlyCollection<T> @this)
        {
            return @this.Count > 0;
        }

        public static void ForEach<TItem>(this IEnumerable<TItem> @this, Action<TItem> action)
        {
            foreach (var item in @this)
                action.Invoke(item);
        }

        /// <summary>
        /// The index counts from zero in enumeration order, e.g. items a, b, c get 0, 1, 2.
        /// </summary>
        public static void ForEach<TItem>(this IEnumerable<TItem> @this, Action<TItem, int> action)
        {
            var index = 0;
            foreach (var item in @this)
                action.Invoke(item, index++);
        }

        /// <summary>
        /// OfType skips nulls and elements that are not TOut, so the result is the first TOut
        /// instance, or default(TOut) when none is found.
        /// </summary>
        public static TOut GetFirstOrDefault<TOut>(this IEnumerable @this)
        {
            return @this.OfType<TOut>().FirstOrDefault();
        }

        /// <summary>
        /// Returns null for a null source, whereas SelectArraySafe returns an empty array.
        /// </summary>
        public static TTarget[] SelectArray<TSource, TTarget>(this IEnumerable<TSource> source, Func<TSource, TTarget> selector)
        {
            return source != null
                ? source.Select(selector).ToArray()
                : null;
        }

        /// <summary>
        /// C# picks this overload over the IEnumerable one for any type implementing
        /// IReadOnlyCollection, such as List, so the array is allocated at exactly Count.
        /// </summary>
        public static TTarget[] SelectArray<TSource, TTarget>(this IReadOnlyCollection<TSource> source, Func<TSource, TTarget> selector)
        {
            return source != null
                ? source.Select(selector).ToArray(source.Count)
                : null;
        }

        /// <summary>
        /// The selector also receives the zero-based index of each element.
        /// </summary>
        public static TTarget[] SelectArray<TSource, TTarget>(this IReadOnlyCollection<TSource> source, Func<TSource, int, TTarget> selector)
        {
            return source != null
                ? source.Select(selector).ToArray(source.Count)
                : null;
        }

        public static TTarget[] SelectArraySafe<TSource, TTarget>(this IReadOnlyCollection<TSource> source, Func<TSource, TTarget> selector)
        {
            return source != null
                ? source.Select(selector).ToArray(source.Count)
                : Array.Empty<TTarget>();
        }

        public static TTarget[] SelectArraySafe<TSource, TTarget>(this IReadOnlyCollection<TSource> source, Func<TSource, int, TTarget> selector)
        {
            return source != null
                ? source.Select(selector).ToArray(source.Count)
                : Array.Empty<TTarget>();
        }

        /// <summary>
        /// Each inner element is paired with the first outer element whose key equals its own by
        /// object.Equals, or with default(TOuter) when none matches. The result therefore has
        /// exactly inner.Count items, in inner order. Outer is scanned once per inner element,
        /// giving at worst inner.Count times outer.Count key comparisons. E.g. inner keys 1, 2 and
        /// outer keys 2, 2 give (1, default) and (2, first outer).
        /// </summary>
        public static IReadOnlyList<TTarget> LeftJoinSafe<TInner, TOuter, TTarget, TKey>(
            this IReadOnlyCollection<TInner> inner,
            IReadOnlyCollection<TOuter> outer,
            Func<TInner, TKey> innerKeySelector,
            Func<TOuter, TKey> outerKeySelector,
            Func<TInner, TOuter, TTarget> transformation)
        {
            return inner != null && outer != null
                ? inner
                    .Select(i =>
                    {
                        var innerKey = innerKeySelector(i);
                        var o = outer.FirstOrDefault(j => Equals(outerKeySelector(j), innerKey));
                        return transformation(i, o);
                    })
                    .ToList(inner.Count)
                : Array.Empty<TTarget>();
        }

        /// <summary>
        /// Unlike LeftJoinSafe, this is an inner join through Enumerable.Join. Inner elements
        /// without a match are dropped, and one with several matches yields one result per match,
        /// so inner.Count is only a capacity hint. E.g. inner keys 1, 2 and outer keys 2, 2 give
        /// two results, both for inner key 2.
        /// </summary>
        public static IReadOnlyList<TTarget> JoinSafe<TInner, TOuter, TTarget, TKey>(
            this IReadOnlyCollection<TInner> inner,
            IReadOnlyCollection<TOuter> outer,
            Func<TInner, TKey> innerKeySelector,
            Func<TOuter, TKey> outerKeySelector,
            Func<TInner, TOuter, TTarget> transformation)
        {
            return inner != null && outer != null
                ? inner
                    .Join(outer,
                        innerKeySelector,
                        outerKeySelector,
                        transformation)
                    .ToList(inner.Count)
                : Array.Empty<TTarget>();
        }

        /// <summary>
        /// Yields each element of first that also occurs in second, once only and in first's order,
        /// comparing with comparer. Second is read fully into a set before anything is yielded, and
        /// removing a matched element from the set keeps later duplicates out. E.g. first 1, 2, 2,
        /// 3 and second 3, 2, 3 give 2, 3. Null arguments throw only when enumeration starts, since
        /// the method is an iterator.
        /// </summary>
        public static IEnumerable<TSource> Intersect<TSource>(this IEnumerable<TSource> first,
            IEnumerable<TSource> second,
            IEqualityComparer<TSource> comparer)
        {
            if (first == null)
                throw new ArgumentNullException(nameof(first));
            if (second == null)
                throw new ArgumentNullException(nameof(second));

            var set = new HashSet<TSource>(comparer);

            foreach (var item in second)
                set.Add(item);

            foreach (var element in first)
            {
                if (set.Remove(element))
                {
                    yield return element;
                }
            }
        }

        /// <summary>
        /// Each batch reads from the one shared enumerator, so batches must be consumed fully and
        /// in order before the next is requested. The outer MoveNext supplies each batch's first
        /// element, and EnumerateBatch takes up to size - 1 more. E.g. 5 items with size 2 give [1,
        /// 2], [3, 4], [5].
        /// </summary>
        public static IEnumerable<IEnumerable<TSource>> Batch<TSource>(this IEnumerable<TSource> source, int size)
        {
            using var enumerator = source.GetEnumerator();
            while (enumerator.MoveNext())
                yield return EnumerateBatch(enumerator, size);
        }

        private static IEnumerable<TSource> EnumerateBatch<TSource>(IEnumerator<TSource> enumerator, int size)
        {
            yield return enumerator.Current;
            for (int i = 0; i < size - 1 && enumerator.MoveNext(); i++)
                yield return enumerator.Current;
        }

        /// <summary>
        /// Distinct keeps the first element seen for each key. A null keyComparer falls back to the
        /// default comparer for TKey.
        /// </summary>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(
            this IEnumerable<TSource> source,
            Func<TSource, TKey> keySelector,
            IEqualityComparer<TKey> keyComparer = null)
        {
            var comparer = new DelegateEqualityComparer<TSource, TKey>(keySelector, keyComparer);
            return source.Distinct(comparer);
        }

        /// <summary>
        /// With no comparer, the default equality for TSource is used. Returns the zero-based
        /// position of the first equal element, or -1.
        /// </summary>
        public static int IndexOf<TSource>(
            this IEnumerable<TSource> source,
            TSource item,
            IEqualityComparer<TSource> comparer = default)
        {
            if (comparer == null)
                comparer = EqualityComparer<TSource>.Default;

            return source.IndexOf(i => comparer.Equals(i, item));
        }

        public static int IndexOf<TSource>(
            this IEnumerable<TSource> source,
            Func<TSource, bool> predicate)
        {
            var index = 0;
            foreach (var item in source)
            {
                if (predicate(item))
                    return index;

                index++;
            }

            return -1;
        }

        /// <summary>
        /// Walks the whole sequence and keeps the last matching position. E.g. a, b, a searched for
        /// a gives 2, and no match gives -1.
        /// </summary>
        public static int LastIndexOf<TSource>(
            this IEnumerable<TSource> source,
            Func<TSource, bool> predicate)
        {
            var lastIndex = -1;
            var index = 0;
            foreach (var item in source)
            {
                if (predicate(item))
                    lastIndex = index;

                index++;
            }

            return lastIndex;
        }

        /// <summary>
        /// The comparison is strict, so among elements with equal keys the earliest wins; e.g. keys
        /// 3, 1, 1 return the second element. The initialization flag, not a default value, marks
        /// the first element, so null or zero keys are handled like any other. An empty sequence
        /// throws.
        /// </summary>
        public static TSource MinBy<TSource, TKey>(
            this IEnumerable<TSource> source,
            Func<TSource, TKey> keySelector,
            IComparer<TKey> keyComparer = default)
        {
            var comparer = new DelegateComparer<TSource, TKey>(keySelector, keyComparer);

            var initialization = true;
            TSource result = default;

            foreach (var item in source)
            {
                if (initialization || comparer.Compare(item, result) < 0)
                    result = item;

                initialization = false;
            }

            if (initialization)
                throw new InvalidOperationException("Sequence contains no elements");

            return result;
        }

        /// <summary>
        /// Mirrors MinBy with a greater-than test, so ties again keep the earliest element.
        /// </summary>
        public static TSource MaxBy<TSource, TKey>(
            this IEnumerable<TSource> source,
            Func<TSource, TKey> keySelector,
            IComparer<TKey> keyComparer = default)
        {
            var comparer = new DelegateComparer<TSource, TKey>(keySelector, keyComparer);

            var initialization = true;
            TSource result = default;

            foreach (var item in source)
            {
                if (initialization || comparer.Compare(item, result) > 0)
                    result = item;

                initialization = false;
            }

            if (initialization)
                throw new InvalidOperationException("Sequence contains no elements");

            return result;
        }

        /// <summary>
        /// Both sequences must have the same length and pairwise equal keys in the same order.
        /// </summary>
        public static bool SequenceEqualBy<TSource, TKey>(
            this IEnumerable<TSource> source,
            IEnumerable<TSource> other,
            Func<TSource, TKey> keySelector,
            IEqualityComparer<TKey> keyComparer = null)
        {
            IEqualityComparer<TSource> comparer = new DelegateEqualityComparer<TSource, TKey>(keySelector, keyComparer);
            return source.SequenceEqual(other, comparer);
        }

        /// <summary>
        /// The source must yield exactly size items; more throws IndexOutOfRangeException and
        /// fewer leave default entries at the end.
        /// </summary>
        public static TSource[] ToArray<TSource>(this IEnumerable<TSource> source, int size)
        {
            var array = new TSource[size];

            var index = 0;
            foreach (var item in source)
                array[index++] = item;

            return array;
        }

        /// <summary>
        /// count only sets the initial capacity; more or fewer items than count are still all
        /// added.
        /// </summary>
        public static List<TSource> ToList<TSource>(this IEnumerable<TSource> source, int count)
        {
            var list = new List<TSource>(count);
            list.AddRange(source);
            return list;
        }

        /// <summary>
        /// Duplicates under the default comparer collapse into one entry.
        /// </summary>
        public static HashSet<TSource> ToHashSet<TSource>(this IEnumerable<TSource> source)
        {
            var set = new HashSet<TSource>();

            foreach (var item in source)
                set.Add(item);

            return set;
        }

        public static Queue<TSource> ToQueue<TSource>(this IEnumerable<TSource> source)
        {
            return new Queue<TSource>(source);
        }

        /// <summary>
        /// Stack's constructor pushes in source order, so the last source element is on top and is
        /// popped first.
        /// </summary>
        public static Stack<TSource> ToStack<TSource>(this IEnumerable<TSource> source)
        {
            return new Stack<TSource>(source);
        }

        /// <summary>
        /// Judges elements equal when their keys are equal, and hashes the key, so equal elements
        /// hash alike as hash-based operators such as Distinct require.
        /// </summary>
        private sealed class DelegateEqualityComparer<TSource, TKey> : IEqualityComparer<TSource>
        {
            private readonly IEqualityComparer<TKey> _keyComparer;
            private readonly Func<TSource, TKey> _keySelector;

            public DelegateEqualityComparer(Func<TSource, TKey> keySelector, IEqualityComparer<TKey> keyComparer)
            {
                _keySelector = keySelector;
                _keyComparer = keyComparer ?? EqualityComparer<TKey>.Default;
            }

            public bool Equals(TSource x, TSource y)
            {
                return _keyComparer.Equals(_keySelector(x), _keySelector(y));
            }

            public int GetHashCode(TSource obj)
            {
                return _keyComparer.GetHashCode(_keySelector(obj));
            }
        }

        /// <summary>
        /// Orders elements by their selected keys. A null key comparer falls back to
        /// Comparer&lt;TKey&gt;.Default.
        /// </summary>
        private sealed class DelegateComparer<T, TKey> : IComparer<T>
        {
            private readonly IComparer<TKey> _keyComparer;
            private readonly Func<T, TKey> _keySelector;

            public DelegateComparer(Func<T, TKey> keySelector, IComparer<TKey> keyComparer)
            {
                _keySelector = keySelector;
                _keyComparer = keyComparer ?? Comparer<TKey>.Default;
            }

            public int Compare(T x, T y)
            {
                return _keyComparer.Compare(_keySelector(x), _keySelector(y));
            }
        }
    }
}

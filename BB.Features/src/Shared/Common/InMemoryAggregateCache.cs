/*
 * Keeps one aggregate per type, keyed by simple type name, so same-named types in different
 * namespaces share a slot.
 */
using System.Collections.Generic;

namespace BB.Features.Shared.Common
{
    internal class InMemoryAggregateCache : IAggregateCache
    {
        private readonly IDictionary<string, IAggregateRoot> _cache = new Dictionary<string, IAggregateRoot>();

        public T Get<T>() where T : class, IAggregateRoot
        {
            // The as cast yields null when the stored entity is not a T.
            return _cache.TryGetValue(typeof(T).Name, out var value) ? value as T : null;
        }

        public void Set<T>(T entity)
            where T : class, IAggregateRoot
        {
            _cache[typeof(T).Name] = entity;
        }

        public void Remove<T>()
        {
            _cache.Remove(typeof(T).Name);
        }
    }
}

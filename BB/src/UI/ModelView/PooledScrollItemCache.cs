/*
 * Keeps one object pool per view type, from which DataViewBindingBase takes views and to which it
 * returns them. Pools are added through RegisterPool and are all disposed together.
 */
using System;
using System.Collections.Generic;
using Core.Utils;
using Monosyne.MVC;

namespace BB.UI.ModelView
{
    public class PooledScrollItemCache : IScrollItemCache
    {
        private readonly Dictionary<Type, ObjectPool<IScrollItem>> _pools;


        public PooledScrollItemCache()
        {
            _pools = new Dictionary<Type, ObjectPool<IScrollItem>>();
        }

        public IScrollItem Get(Type type)
        {
            // The indexer throws KeyNotFoundException for an unregistered type instead of
            // returning null, so the binding's factory fallback is reached only if the pool itself
            // returns null.
            return _pools[type].TakeOne();
        }

        public void Return(IScrollItem item)
        {
            // Keyed by the item's exact runtime type, which must match a registered view type.
            _pools[item.GetType()].Return(item);
        }

        public void Deinitialize()
        {
        }

        public void RegisterPool<TViewType>(ObjectPool<IScrollItem> pool) where TViewType : IScrollItem
        {
            var type = typeof(TViewType);
            // The first registration wins; a later pool for the same type is ignored.
            if (!_pools.ContainsKey(type))
                _pools.Add(type, pool);
        }

        public IScrollItem Create(Type type)
        {
            return Get(type);
        }

        public void Dispose()
        {
            foreach (var pool in _pools.Values)
                pool.Dispose();
        }
    }
}

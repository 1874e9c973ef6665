/*
 * Keeps one lazily created object pool per key. GetViewsPool returns the same pool for every call
 * with an equal key. Each pool's factory closes over its key, so when that pool is empty it
 * creates an object for the same key. Dispose disposes every pool, which in turn disposes the
 * objects still queued in them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Bingo.Common.Pools {
    internal class ObjectPoolsContainer<TObject, TKey>
        where TObject : class, IDisposable {
        private readonly Func<TKey, CancellationToken, Task<OperationResult<TObject>>> _createFunc;
        private readonly Dictionary<TKey, ObjectPoolAsync<TObject>> _poolCache = new Dictionary<TKey, ObjectPoolAsync<TObject>>();

        public ObjectPoolsContainer(Func<TKey, CancellationToken, Task<OperationResult<TObject>>> createFunc) {
            _createFunc = createFunc;
        }

        public ObjectPoolAsync<TObject> GetViewsPool(TKey key) {
            if (!_poolCache.TryGetValue(key, out var pool)) {
                pool = new ObjectPoolAsync<TObject>(t => _createFunc(key, t));
                _poolCache.Add(key, pool);
            }

            return pool;
        }

        public void Dispose() {
            foreach (var pool in _poolCache) {
                pool.Value.Dispose();
            }
        }
    }
}

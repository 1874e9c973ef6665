/*
 * Recycles objects through a FIFO queue. TakeOneAsync hands out the oldest returned object as an
 * already-completed task wrapped in an OperationResult, and calls the async factory only when the
 * queue is empty. Dispose disposes the queued objects that implement IDisposable. Objects
 * currently taken out are left to their holders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Bingo.Common.Pools {
    public class ObjectPoolAsync<T> : IDisposable {
        private readonly Func<CancellationToken, Task<OperationResult<T>>> _factory;
        private readonly Queue<T> _queue;

        public ObjectPoolAsync(Func<CancellationToken, Task<OperationResult<T>>> factory) {
            _factory = factory;
            _queue = new Queue<T>();
        }


        public void Return(T obj) {
            _queue.Enqueue(obj);
        }

        public void Dispose() {
            foreach (var disposable in _queue.OfType<IDisposable>()) {
                disposable.Dispose();
            }
        }

        public Task<OperationResult<T>> TakeOneAsync(CancellationToken token) {
            return _queue.Count > 0
                ? Task.FromResult(new OperationResult<T>(_queue.Dequeue()))
                : _factory(token);
        }
    }
}

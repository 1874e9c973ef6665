/*
 * Pools reusable objects in a queue guarded by a lock, creating new ones from the factory when the
 * queue is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.Utils
{
  public class ThreadSafeObjectPool<T> : IDisposable
  {
    private readonly Func<T> _factory;
    private readonly Queue<T> _queue;
    
    public ThreadSafeObjectPool(Func<T> factory, int initialCapacity)
    {
      _factory = factory;
      _queue = new Queue<T>(initialCapacity);
      for (var i = 0; i < initialCapacity; i++)
        _queue.Enqueue(_factory());
    }
    
    public T TakeOne()
    {
      lock (_queue)
      {
        if (_queue.Count > 0)
          return _queue.Dequeue();
      }

      // The factory runs outside the lock, and every returned object is kept, so the pool can grow
      // past its initial size.
      return _factory();
    }
    
    public void Return(T obj)
    {
      lock (_queue)
      {
        _queue.Enqueue(obj);
      }
    }
    
    public void Dispose()
    {
      lock (_queue)
      {
        // Only objects currently in the pool are disposed; objects taken out and not returned are
        // left to whoever holds them.
        foreach (var disposable in _queue.OfType<IDisposable>())
          disposable.Dispose();
      }
    }
  }
}

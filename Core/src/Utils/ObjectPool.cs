using System;

namespace Core.Utils
{
  /// <summary>
  /// Pool of reusable objects: TakeOne hands out a pooled object or a new one from the factory,
  /// Return puts it back, Dispose disposes the pooled ones.
  /// </summary>
  public class ObjectPool<T> : ThreadSafeObjectPool<T>
  {
    public ObjectPool(Func<T> factory, int initialCapacity = 0) : base(factory, initialCapacity)
    {
    }
  }
}

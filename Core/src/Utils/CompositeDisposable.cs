using System;
using System.Collections;
using System.Collections.Generic;

namespace Core.Utils
{
  /// <summary>
  /// Disposes its items together, in the order they were added, once. An item added after
  /// Dispose is disposed at once.
  /// </summary>
  public class CompositeDisposable : IDisposable, IEnumerable<IDisposable>
  {
    private readonly List<IDisposable> _items = new List<IDisposable>();
    private bool _disposed;

    public CompositeDisposable(params IDisposable[] items)
    {
      foreach (var item in items)
        Add(item);
    }

    public void Add(IDisposable item)
    {
      if (item == null)
        return;
      if (_disposed)
      {
        item.Dispose();
        return;
      }
      _items.Add(item);
    }

    public void Dispose()
    {
      if (_disposed)
        return;
      _disposed = true;
      foreach (var item in _items)
        item.Dispose();
      _items.Clear();
    }

    public IEnumerator<IDisposable> GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}

using System;

namespace Core.Utils
{
  /// <summary>
  /// Runs an action once on the first Dispose; subclasses override Dispose(bool) instead. Later
  /// calls to Dispose do nothing.
  /// </summary>
  public class Disposable : IDisposable
  {
    /// <summary>
    /// A shared disposable that does nothing.
    /// </summary>
    public static readonly IDisposable NullDisposable = new Disposable();

    private Action _action;

    protected Disposable()
    {
    }

    public Disposable(Action action)
    {
      _action = action;
    }

    public bool IsDisposed { get; private set; }

    public void Dispose()
    {
      if (IsDisposed)
        return;
      IsDisposed = true;
      Dispose(true);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!disposing)
        return;
      var action = _action;
      _action = null;
      action?.Invoke();
    }
  }
}

/*
 * Exposes a covariant view object whose context is released through IDisposable.
 */
using System;

namespace Core.UI
{
  public interface IViewContext<out TView> : IDisposable
  {
    TView View { get; }
  }
}

/*
 * Returns the factory's disposable when the condition holds; otherwise returns
 * Disposable.NullDisposable without calling the factory.
 */
using System;

namespace Core.Utils
{
  public class Using
  {
    public static IDisposable Conditional(bool condition, Func<IDisposable> disposableFactory)
    {
      return condition ? disposableFactory() : Disposable.NullDisposable;
    }
  }
}

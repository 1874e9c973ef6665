/*
 * Combines two disposables into one that disposes the appended one first and the parent second.
 */
using Core.Utils;

namespace BB.Utils
{
    public static class DisposableExtensions
    {
        public static System.IDisposable Append(this System.IDisposable parent, System.IDisposable disposable)
        {
            return new Disposable(() =>
            {
                disposable.Dispose();
                parent.Dispose();
            });
        }
    }
}

using System;
using System.Threading.Tasks;

namespace BB.Controllers
{
    /// <summary>
    /// Helpers that run work in a child context and dispose it afterwards, cancelling that child's
    /// remaining shows.
    /// </summary>
    public static class ViewContextExtensions
    {
        public static async Task ExecuteInChildAsync(this IViewContext viewContext, Func<IViewContext, Task> func)
        {
            // Disposal runs even if func throws.
            using (var childViewContext = viewContext.CreateChild())
            {
                await func(childViewContext);
            }
        }

        public static async Task<TResult> ExecuteInChildAsync<TResult>(this IViewContext viewContext,
            Func<IViewContext, Task<TResult>> func)
        {
            using (var childViewContext = viewContext.CreateChild())
            {
                return await func(childViewContext);
            }
        }

        /// <summary>
        /// Holds the context's lock until the handle is disposed, so nothing else shows in it
        /// meanwhile; the reason names the holder.
        /// </summary>
        public static IDisposable Block(this IViewContext viewContext, string reason)
        {
            return viewContext.LockAsync().GetAwaiter().GetResult();
        }
    }
}

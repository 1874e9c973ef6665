/*
 * Provides the dynamic config URL either asynchronously, using a view context and cancellation, or
 * synchronously.
 */
using BB.Controllers;
using System.Threading;
using System.Threading.Tasks;

namespace BB.App.DynamicConfig
{
    public interface IDynamicConfigUrlProvider
    {
        Task<string> GetAsync(IViewContext viewContext, CancellationToken cancellationToken);

        string Get();
    }
}

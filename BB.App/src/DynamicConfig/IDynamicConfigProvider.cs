/*
 * Supplies a dynamic config asynchronously, given a view context and a cancellation token.
 */
using BB.Controllers;
using System.Threading;
using System.Threading.Tasks;

namespace BB.App.DynamicConfig
{
    internal interface IDynamicConfigProvider
    {
        Task<global::DynamicConfig.IDynamicConfig> GetAsync(IViewContext viewContext, CancellationToken cancellationToken);
    }
}

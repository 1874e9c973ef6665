/*
 * Loads PvP resources lazily as an awaitable task that a token can cancel.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Pvp.Core
{
    internal interface IPvpResourcesLazyLoader
    {
        Task LoadAsync(CancellationToken token);
    }
}

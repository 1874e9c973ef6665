/*
 * Logs an animation impression for one store tab asynchronously; the token can cancel it.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Store.Models;

namespace BB.Features.Store.Commands
{
    public interface IStoreLogAnimationImpressionCommand
    {
        Task ExecuteAsync(StoreTab tab, CancellationToken cancellationToken);
    }
}

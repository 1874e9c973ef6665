/*
 * Declares a cancellable check of whether a product sku is available, given a source string and a
 * view context.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Payments.Commands
{
    public interface ICheckProductAvailabilityCommand
    {
        Task<bool> ExecuteAsync(string productSku, string source, IViewContext viewContext, CancellationToken token);
    }
}

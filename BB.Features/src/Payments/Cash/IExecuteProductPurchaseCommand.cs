/*
 * Declares a purchase command that runs a product purchase on a controller and returns an
 * operation result holding a payment ticket. The view context and token are optional.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Payments.Models;
using Core;

namespace BB.Features.Payments.Cash
{
    public interface IExecuteProductPurchaseCommand
    {
        Task<IOperationResult<PaymentTicket>> ExecuteAsync(ControllerBase controller, ProductModel model, IViewContext viewContext = null, CancellationToken token = default(CancellationToken));
    }
}

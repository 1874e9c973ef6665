/*
 * A buy command bound to one payment type through ISupportable, so the generic factory can pick
 * the command whose key matches a payment type.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Payments.Common.GenericFactory;
using BB.Features.Payments.Models;
using Core;

namespace BB.Features.Payments.Flows.Basis
{
    internal interface IBuyProductFlowCommand : ISupportable<PaymentType>
    {
        Task<IOperationResult<PaymentTicket>> ExecuteAsync(PaymentProduct paymentProduct, CancellationToken token);
    }
}

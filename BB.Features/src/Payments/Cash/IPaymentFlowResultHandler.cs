using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Payments.Models;
using Core;

namespace BB.Features.Payments.Cash
{
    /// <summary>
    /// One synchronous and one awaitable variant; only the async one reports a result.
    /// </summary>
    public interface IPaymentFlowResultHandler
    {
        void Handle(ControllerBase controller, PaymentTicket paymentTicket);
        Task<IOperationResult> HandleAsync(ControllerBase controller, PaymentTicket paymentTicket);
        /// <summary>
        /// The form the big win wheels' purchase hands its flow result in.
        /// </summary>
        Task<IOperationResult> HandleAsync(ControllerBase controller, PaymentFlowResult paymentFlowResult);
    }
}

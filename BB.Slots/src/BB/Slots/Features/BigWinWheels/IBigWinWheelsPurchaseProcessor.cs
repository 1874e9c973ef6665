/*
 * Contract for the purchase step of big win wheels: one call prepares a purchase button view
 * wrapped in an operation result, another awaits the payment flow result.
 */
using System.Threading.Tasks;
using BB.Features.Payments;
using BB.Slots.Features.BigWinWheels.Views;
using Core;
using Ioc;
using XLog;

namespace BB.Slots.Features.BigWinWheels
{
    public interface IBigWinWheelsPurchaseProcessor
    {
        Task<OperationResult<IBigWinWheelsPurchaseButtonView>> DecoratePurchaseButtonAsync();
        Task<PaymentFlowResult> WaitForPurchaseResultAsync();
    }
}

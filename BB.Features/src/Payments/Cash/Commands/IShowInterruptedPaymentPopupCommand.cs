/*
 * Declares a cancellable command that shows the interrupted-payment popup described by a dynamic
 * popup config, inside a view context.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Payments.Cash.Models;

namespace BB.Features.Payments.Cash.Commands
{
    public interface IShowInterruptedPaymentPopupCommand
    {
        Task ExecuteAsync(PaymentDynamicPopupViewConfig viewConfig, IViewContext viewContext, CancellationToken token);
    }
}

/*
 * Declares a cancellable command that opens payment settings within a given view context.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.PaymentSettings.Commands
{
    public interface IOpenPaymentSettingsCommand
    {
        Task OpenPaymentSettingsAsync(IViewContext viewContext, CancellationToken token);
    }
}

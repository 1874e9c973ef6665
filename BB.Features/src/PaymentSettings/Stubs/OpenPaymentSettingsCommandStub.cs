/*
 * Implements the open-payment-settings command as a no-op that ignores its view context and token
 * and returns an already completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.PaymentSettings.Commands;

namespace BB.Features.PaymentSettings.Stubs
{
    public class OpenPaymentSettingsCommandStub : IOpenPaymentSettingsCommand
    {
        public Task OpenPaymentSettingsAsync(IViewContext viewContext, CancellationToken token)
        {
            return Task.CompletedTask;
        }
    }
}

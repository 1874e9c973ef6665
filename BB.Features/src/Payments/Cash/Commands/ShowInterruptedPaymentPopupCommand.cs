/*
 * Loads the interrupted-payment popup as a downloadable resource, fills its header and body from
 * the given view config and shows it, waiting until the show call finishes. If the load is
 * cancelled, or the token is cancelled while loading, the command ends without showing anything.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Payments.Cash.Models;
using BB.Features.Payments.Common.Ui.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.Features.Payments.Cash.Commands
{
    internal class ShowInterruptedPaymentPopupCommand : IShowInterruptedPaymentPopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICreateResourceCommand _createResourceCommand;

        public ShowInterruptedPaymentPopupCommand(
            IShowPopupCommand showPopupCommand, 
            ICreateResourceCommand createResourceCommand)
        {
            _showPopupCommand = showPopupCommand;
            _createResourceCommand = createResourceCommand;
        }
        
        public async Task ExecuteAsync(
            PaymentDynamicPopupViewConfig viewConfig,
            IViewContext viewContext, 
            CancellationToken token)
        {
            var popupLoadResult = await _createResourceCommand
                .ExecuteAsync<IPaymentsInterruptedPopup>(
                    "dynamic/features/payments/popups/interrupted_payment_popup/scene.object", 
                    DownloadSettings.Default, 
                    token);

            // Checking the token as well covers a load that finished after cancellation was
            // requested; a completed resource is disposed so it is not left alive and unused.
            if (popupLoadResult.IsCancelled || token.IsCancellationRequested)
            {
                popupLoadResult.DisposeIfCompleted();
                return;
            }
            
            // The popup is disposed only after ShowPopupAsync finishes, so it stays alive for as
            // long as the show call runs.
            using (var popup = popupLoadResult.Result)
            {
                popup.SetHeader(viewConfig.Header);
                popup.SetBody(viewConfig.Body);

                await _showPopupCommand.ShowPopupAsync(popup, viewContext, token);
            }
        }
    }
}

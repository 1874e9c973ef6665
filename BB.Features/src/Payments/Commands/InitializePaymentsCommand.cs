/*
 * Initializes the in-app purchases SDK with the controller's stop token. Once that finishes, and
 * only if the token is not cancelled, it creates a PaymentsRecoveryController and attaches it
 * under the given controller. Because of this order, recovery is never set up before SDK
 * initialization has completed.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Payments.Recovery;
using BB.Features.Payments.Sdk;

namespace BB.Features.Payments.Commands
{
    internal class InitializePaymentsCommand : IInitializePaymentsCommand
    {
        private readonly IInAppPurchasesSdk _inAppPurchasesSdk;
        private readonly ICreateControllerCommand _createControllerCommand;

        public InitializePaymentsCommand(IInAppPurchasesSdk inAppPurchasesSdk, ICreateControllerCommand createControllerCommand)
        {
            _inAppPurchasesSdk = inAppPurchasesSdk;
            _createControllerCommand = createControllerCommand;
        }
        
        public async Task ExecuteAsync(ControllerBase controller)
        {
            var token = controller.StopToken;
            await InitializeSdksAsync(token);
            // A controller stopped during SDK initialization gets no recovery child.
            if (token.IsCancellationRequested)
            {
                return;
            }

            _createControllerCommand.CreateAndAddController<PaymentsRecoveryController>(controller);
        }

        private Task InitializeSdksAsync(CancellationToken token)
        {
            return _inAppPurchasesSdk.InitializeAsync(token);
        }
    }
}

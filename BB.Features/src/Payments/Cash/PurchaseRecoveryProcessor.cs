/*
 * Runs purchase recovery for one controller. Start keeps the controller, subscribes to the
 * recovery service's Recovered event and the session service's Updated event, then starts a first
 * recovery pass. Each later session update starts another pass. Each recovered purchase's
 * PaymentExtra goes to the result handler together with the stored controller. Stop detaches both
 * handlers.
 */
using BB.Controllers;
using BB.Features.Communication.User;
using BB.Features.Communication;
using Core.Utils;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;

namespace BB.Features.Payments.Cash
{
    public class PurchaseRecoveryProcessor : IPurchaseRecoveryProcessor
    {
        private readonly IPurchaseRecoveryService _purchaseRecoveryService;
        private readonly IPurchaseRecoveryResultHandler _purchaseRecoveryResultHandler;
        private readonly ISessionUpdateService _sessionUpdateService;
        /// <summary>
        /// Set by Start and read by both handlers, for its StopToken and as the target passed to
        /// the result handler.
        /// </summary>
        private ControllerBase _controller;

        public PurchaseRecoveryProcessor(
            IPurchaseRecoveryService purchaseRecoveryService,
            IPurchaseRecoveryResultHandler purchaseRecoveryResultHandler,
            ISessionUpdateService sessionUpdateService)
        {
            _purchaseRecoveryService = purchaseRecoveryService;
            _purchaseRecoveryResultHandler = purchaseRecoveryResultHandler;
            _sessionUpdateService = sessionUpdateService;
        }

        public void Start(ControllerBase controller)
        {
            // Assigned before subscribing, so an event raised right after a handler is attached
            // already finds the controller set.
            _controller = controller;
        
            _purchaseRecoveryService.Recovered += OnRecovered;
            _sessionUpdateService.Updated += OnUpdated;
            // The first pass is not awaited, so Start returns at once. Calling Start twice without
            // Stop attaches each handler twice, and each event is then handled twice.
            _purchaseRecoveryService.ExecuteAsync(_controller.StopToken).AvoidUnobserved();
        }

        public void Stop()
        {
            // Only detaches the handlers. A pass already started is not cancelled here.
            _purchaseRecoveryService.Recovered -= OnRecovered;
            _sessionUpdateService.Updated -= OnUpdated;
        }

        private async void OnUpdated(CheckUpdatesTriggerSource source)
        {
            await _purchaseRecoveryService.ExecuteAsync(_controller.StopToken);
        }

        private void OnRecovered(PaymentExtra extra)
        {
            _purchaseRecoveryResultHandler.Handle(_controller, extra);
        }
    }
}

/*
 * Drives payment recovery for the controller's lifetime. On start it listens for session updates
 * and recovered payments and starts the recovery tracker with the controller's stop token; on stop
 * it undoes this. Each session update asks the tracker to run again. Each recovered ticket is
 * first dispatched as bought and then passed to the ticket-handling command with this controller's
 * view context.
 */
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.User;
using BB.Features.Payments.Commands;
using BB.Features.Payments.Common.Events;
using BB.Features.Payments.Models;

namespace BB.Features.Payments.Recovery
{
    internal class PaymentsRecoveryController : ControllerBase
    {
        private readonly ISessionUpdateService _sessionUpdateService;
         
        private readonly IPaymentsRecoveryTracker _paymentsRecoveryTracker;
        private readonly IPaymentsEventDispatcher _paymentsEventDispatcher;
        private readonly IHandlePaymentTicketCommand _handlePaymentTicketCommand;

        public override bool HasFastInitialization => true;
        
        public PaymentsRecoveryController(
            ISessionUpdateService sessionUpdateService, 
            IPaymentsRecoveryTracker paymentsRecoveryTracker,
            IPaymentsEventDispatcher  paymentsEventDispatcher,
            IHandlePaymentTicketCommand handlePaymentTicketCommand)
        {
            _sessionUpdateService = sessionUpdateService;
            _paymentsRecoveryTracker = paymentsRecoveryTracker;
            _paymentsEventDispatcher = paymentsEventDispatcher;
            _handlePaymentTicketCommand = handlePaymentTicketCommand;
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _sessionUpdateService.Updated += OnSessionUpdated;
            // Subscribing before Start means a recovery reported while the tracker is starting is
            // not missed.
            _paymentsRecoveryTracker.Recovered += OnPaymentRecovered;
            _paymentsRecoveryTracker.Start(StopToken);
        }

        protected override void OnStop()
        {
            // The tracker is stopped before the handlers are removed, which reverses the start
            // order.
            _paymentsRecoveryTracker.Stop();
            _paymentsRecoveryTracker.Recovered -= OnPaymentRecovered;
            _sessionUpdateService.Updated -= OnSessionUpdated;
        }
        protected override void OnDispose()
        {
        }
        
        private void OnSessionUpdated(CheckUpdatesTriggerSource _)
        {
            _paymentsRecoveryTracker.Trigger(StopToken);
        }
        
        private void OnPaymentRecovered(PaymentTicket ticket)
        {
            // The bought event goes out before the ticket is handled, so listeners hear of the
            // purchase first.
            _paymentsEventDispatcher.DispatchBought(ticket);
            _handlePaymentTicketCommand.Execute(this, ticket, ViewContext, StopToken);
        }
    }
}

/*
 * Hands a featured-system payment ticket to the shared ticket-handling command, running it in a
 * child of the featured system's view context. Handle is a fire-and-forget entry point that awaits
 * HandleAsync, while HandleAsync returns the command's operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Payments.Commands;
using Core;

namespace BB.Features.FeaturedSystem.Payments
{
    internal class FeaturedSystemPaymentEventHandler : IFeaturedSystemPaymentEventHandler
    {
        private readonly IFeaturedSystemViewContext _featuredSystemViewContext;
        private readonly IHandlePaymentTicketCommand _handlePaymentTicketCommand;

        public FeaturedSystemPaymentEventHandler(
            IFeaturedSystemViewContext featuredSystemViewContext,
            IHandlePaymentTicketCommand handlePaymentTicketCommand)
        {
            _featuredSystemViewContext = featuredSystemViewContext;
            _handlePaymentTicketCommand = handlePaymentTicketCommand;
        }

        /// <summary>
        /// Because this is async void, the caller cannot await completion or see the result, and an
        /// exception from HandleAsync is not returned to the caller.
        /// </summary>
        public async void Handle(ControllerBase controller, FeaturedSystemPaymentEvent paymentEvent, CancellationToken token)
        {
            await HandleAsync(controller, paymentEvent, token);
        }

        public async Task<IOperationResult> HandleAsync(ControllerBase controller,
            FeaturedSystemPaymentEvent paymentEvent, CancellationToken token)
        {
            // The child context is disposed when HandleAsync exits, after the awaited command
            // finishes, so it lives exactly as long as the ticket handling.
            using var childViewContext = _featuredSystemViewContext.ViewContext.CreateChild();
            return await _handlePaymentTicketCommand.ExecuteAsync(
                controller,
                paymentEvent.Ticket,
                childViewContext,
                token);
        }
    }
}

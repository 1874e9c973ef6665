/*
 * Event carrying a payment ticket; both flags read the ticket's Status on every access rather than
 * storing it.
 */
using BB.Controllers;
using BB.Features.Payments.Models;

namespace BB.Features.FeaturedSystem.Payments
{
    public class FeaturedSystemPaymentEvent : IEvent
    {
        public readonly PaymentTicket Ticket;

        public FeaturedSystemPaymentEvent(PaymentTicket ticket)
        {
            Ticket = ticket;
        }

        public bool IsPaymentCompleted => Ticket.Status == PaymentStatus.Completed;
        public bool IsPaymentCanceled => Ticket.Status == PaymentStatus.Canceled;
    }
}

/*
 * Declares dispatching a bought event for a payment ticket.
 */
using BB.Features.Payments.Models;

namespace BB.Features.Payments.Common.Events
{
    internal interface IPaymentsEventDispatcher
    {
        void DispatchBought(PaymentTicket ticket);
    }
}

/*
 * Exposes a Bought event that carries a payment ticket.
 */
using System;
using BB.Features.Payments.Models;

namespace BB.Features.Payments
{
    public interface IPaymentsEventProducer
    {
        event Action<PaymentTicket> Bought;
    }
}

/*
 * Contract for a tracker that raises Recovered with a payment ticket; Start and Trigger take
 * cancellation tokens, while Stop takes none.
 */
using System;
using System.Threading;

namespace BB.Features.Payments.Recovery
{
    public interface IPaymentsRecoveryTracker
    {
        event Action<BB.Features.Payments.Models.PaymentTicket> Recovered;

        void Start(CancellationToken token);

        void Trigger(CancellationToken token);

        void Stop();
    }
}

/*
 * Tracks payment recovery: Start and Trigger take a cancellation token, Stop ends tracking, and
 * Recovered carries recovered tickets.
 */
using System;
using System.Threading;
using BB.Features.Payments.Models;

namespace BB.Features.Payments.Flows.Basis
{
    internal interface IPaymentsRecoveryFlowTracker
    {
        event Action<PaymentTicket> Recovered;

        void Start(CancellationToken token);
        void Trigger(CancellationToken token);
        void Stop();
    }
}

/*
 * A disposable recovery service. Trigger starts recovery for a source, and Recovered carries
 * recovered payment extras. Each lock method returns a disposable, so the caller ends the lock by
 * disposing it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;

namespace BB.Features.Payments.Flows.Modules.Cash.Core.Recovery
{
    public interface ICashRecoveryService : IDisposable
    {
        event Action<PaymentExtra> Recovered;

        void Trigger(string source, CancellationToken token);
        Task<IDisposable> LockTriggeringRecoveryAsync(string source);
        Task<IDisposable> LockAndIgnoreRecoveryEventsAsync(string source);
    }
}

/*
 * Disposable purchase recovery service. ExecuteAsync runs recovery under a cancellation token, and
 * Recovered reports each recovered PaymentExtra. LockAsync gives back an IDisposable once the lock
 * is acquired.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;

namespace BB.Features.Payments.Cash
{
	public interface IPurchaseRecoveryService : IDisposable
	{
		event Action<PaymentExtra> Recovered;

		Task ExecuteAsync(CancellationToken token);

		Task<IDisposable> LockAsync();
	}
}

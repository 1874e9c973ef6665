/*
 * Disposable service that offers a RoundCompleted event source of RoundUserResult values and a
 * SubscribeOnMessages call.
 */
using System;
using BB.Features.RoundMetrics.Models;
using Core.Events;

namespace BB.Features.RoundMetrics.Communication
{
	public interface IRoundMetricsCommunicationService : IDisposable
	{
		EventSource<RoundUserResult> RoundCompleted { get; }

		void SubscribeOnMessages();
	}
}

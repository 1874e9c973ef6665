/*
 * Holds three string event sources for monitoring: fired events, started operations and stopped
 * operations.
 */
using Core.Events;

namespace BB.Features.Monitoring
{
	public class MonitoringEventAggregator
	{
		public readonly EventSource<string> EventFired = new ();

		public readonly EventSource<string> OperationStarted = new ();

		public readonly EventSource<string> OperationStopped = new ();
	}
}

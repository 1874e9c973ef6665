/*
 * Reports a completed purchase to the event stream, tagged with the caller's source string; the
 * SendAsync call is not awaited.
 */
using BB.Features.Payments.Common;
using EventStream;

namespace BB.Features.Payments.Common {
	internal class PaymentsAnalytics : IPaymentsAnalytics {
		private readonly IEventStream _eventStream;

		public PaymentsAnalytics(IEventStream eventStream) {
			_eventStream = eventStream;
		}

		public void SendPurchaseCompleted(string source) {
			_eventStream.SendAsync(GeneratedEvents.PURCHASE_COMPLETED_POPUP(source));
		}
	}
}

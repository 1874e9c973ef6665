/*
 * Relays each dispatched ticket to Bought subscribers; the empty initial handler keeps Invoke from
 * failing when no one has subscribed.
 */
using System;
using BB.Features.Payments.Common;
using BB.Features.Payments.Models;

namespace BB.Features.Payments.Common.Events {
	internal class PaymentsEventManager : IPaymentsEventProducer, IPaymentsEventDispatcher {
		public event Action<PaymentTicket> Bought = delegate {};

		public void DispatchBought(PaymentTicket ticket) {
			Bought.Invoke(ticket);
		}
	}
}

/*
 * Fixes the factory key to PaymentType, so each service is selected by the payment type it
 * supports.
 */
using BB.Features.Payments.Models;

namespace BB.Features.Payments.Common.GenericFactory {
	internal class PaymentsFactory<TService> : Factory<PaymentType, TService>, IPaymentsFactory<TService> where TService: ISupportable<PaymentType> {
		public PaymentsFactory(TService[] services) : base(services) {}
	}
}

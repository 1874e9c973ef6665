/*
 * Converts a payment product DTO into a payment product for the one payment type it supports.
 */
using BB.Features.Payments.Common.GenericFactory;
using BB.Features.Payments.Models;

namespace BB.Features.Payments.Flows.Basis {
	internal interface IPaymentsFlowConverter : ISupportable<PaymentType> {
		PaymentProduct Convert( PaymentProductDto dto );
	}
}

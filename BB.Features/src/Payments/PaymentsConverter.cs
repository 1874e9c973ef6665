/*
 * Turns a payment product DTO into a domain PaymentProduct by asking the factory for the converter
 * that matches the DTO's payment type and delegating to it.
 */
using BB.Features.Payments.Common.GenericFactory;
using BB.Features.Payments.Flows.Basis;
using BB.Features.Payments.Models;

namespace BB.Features.Payments
{
    internal class PaymentsConverter : IPaymentsConverter
    {
        private readonly IPaymentsFactory<IPaymentsFlowConverter> _paymentsFlowConverterFactory;

        public PaymentsConverter(IPaymentsFactory<IPaymentsFlowConverter> paymentsFlowConverterFactory)
        {
            _paymentsFlowConverterFactory = paymentsFlowConverterFactory;
        }

        public PaymentProduct Convert(PaymentProductDto dto)
        {
            // The raw paymentType is cast straight to PaymentType, so an unknown number reaches
            // the factory unchanged.
            return _paymentsFlowConverterFactory
                .Create((PaymentType) dto.paymentType)
                .Convert(dto);
        }
    }
}

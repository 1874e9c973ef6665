using BB.Features.Payments.Models;

namespace BB.Features.Payments.Common.GenericFactory
{
    /// <summary>
    /// Gives the service of a payment type from the registered implementations of a payment flow
    /// part (converter, buy command, ticket command).
    /// </summary>
    public interface IPaymentsFactory<TService> : IFactory<PaymentType, TService>
        where TService : ISupportable<PaymentType>
    {
    }
}

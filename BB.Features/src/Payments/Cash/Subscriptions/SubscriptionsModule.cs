/*
 * Registers the subscription services in the container. The holder is a single instance, so the
 * info the fetch command stores is the same info that later TryGet calls read.
 */
using BB.Features.Composition.Infra;
using BB.Features.Payments.Cash.Subscriptions.Communication;
using Ioc;

namespace BB.Features.Payments.Cash.Subscriptions
{
    internal class SubscriptionsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<ISubscriptionProductInfoHolder, SubscriptionProductInfoHolder>().SingleInstance();
            builder.Register<ISubscriptionProductInfoConverter, SubscriptionProductInfoConverter>();
            builder.Register<IPaymentsSubscriptionApi, PaymentsSubscriptionApi>();
            builder.Register<IFetchSubscriptionProductsDetailsCommand, FetchSubscriptionProductsDetailsCommand>();
        }
    }
}

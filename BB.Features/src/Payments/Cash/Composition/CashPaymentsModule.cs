/*
 * Registers the cash payment commands, the flow settings and the payment, purchase and error
 * providers with the IoC container. Each interface is mapped to the class the container resolves
 * for it, and that class's constructor dependencies, such as the dynamic config read by
 * CashPaymentFlowSettings, come from the container.
 */
using BB.Features.Composition.Infra;
using BB.Features.Payments.Cash.Commands;
using BB.Features.Payments.Cash.Common;
using BB.Features.Payments.Cash.Models.Payments;
using BB.Features.Payments.Cash.Models.Payments.Purchases;
using DynamicConfig;
using Ioc;

namespace BB.Features.Payments.Cash.Composition
{
    internal class CashPaymentsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IShowInterruptedPaymentPopupCommand, ShowInterruptedPaymentPopupCommand>();
            container.Register<IShowSubscriptionBelongsToAnotherUserPopupCommand, ShowSubscriptionBelongsToAnotherUserPopupCommand>();
            
            container.Register<ICashPaymentFlowSettings, CashPaymentFlowSettings>();
            
            container.Register<IPaymentModelProvider, PaymentModelProvider>();
            container.Register<IPaymentErrorProvider, PaymentErrorProvider>();
            
            container.Register<IPurchaseModelProvider, PurchaseModelProviderStub>();
            container.Register<IPurchaseErrorProvider, PurchaseErrorProviderStub>();
        }
    }
}

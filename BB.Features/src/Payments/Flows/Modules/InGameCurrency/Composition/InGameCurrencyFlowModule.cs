/*
 * Registers the in-game currency payment flow in the IoC container. Its product converter, buy
 * command and ticket handler go under the shared flow interfaces, which the cash flow types also
 * implement, and its API is registered alongside them.
 */
using BB.Features.Payments.Flows.Basis;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Core.Communication;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Payments.Flows.Modules.InGameCurrency.Composition
{
    internal class InGameCurrencyFlowModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IPaymentsFlowConverter, InGameCurrencyFlowConverter>();
            container.Register<IBuyProductFlowCommand, InGameCurrencyBuyProductFlowCommand>();
            container.Register<IHandlePaymentTicketFlowCommand, InGameCurrencyHandlePaymentTicketFlowCommand>();
            container.Register<IInGameCurrencyApi, InGameCurrencyApi>();
        }
    }
}

/*
 * Registers the cash payment flow's implementations with the IoC container so they can be resolved
 * by interface. Instrumentation and the recovery service are bound to the lifetime scope tagged
 * "Authenticated", so one instance is shared within that scope. The other registrations use the
 * container's default lifetime.
 */
using Ioc;
using BB.Features.Composition.Infra;
using BB.Features.Payments.Flows.Basis;
using BB.Features.Payments.Flows.Modules.Cash.Composition;
using BB.Features.Payments.Flows.Modules.Cash.Core;
using BB.Features.Payments.Flows.Modules.Cash.Core.Analytics;
using BB.Features.Payments.Flows.Modules.Cash.Core.Communication;
using BB.Features.Payments.Flows.Modules.Cash.Core.Factories;
using BB.Features.Payments.Flows.Modules.Cash.Core.Recovery;
using BB.Features.Payments.Flows.Modules.Cash.Core.Settings;

namespace BB.Features.Payments.Flows.Modules.Cash.Composition
{
    internal class CashFlowModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IPaymentsFlowConverter, CashFlowConverter>();
            container.Register<IBuyProductFlowCommand, CashBuyProductFlowCommand>();
            container.Register<IHandlePaymentTicketFlowCommand, CashHandlePaymentTicketFlowCommand>();
            
            // One instance per "Authenticated" scope, so any state it holds lives as long as that
            // scope.
            container.Register<ICashPaymentsInstrumentation, CashPaymentsInstrumentation>()
                     .InstancePerMatchingLifetimeScope("Authenticated");
            container.Register<ICashPaymentsSettings, CashPaymentsSettings>();
            // Scoped the same way as instrumentation, so every consumer inside one authenticated
            // scope shares the same recovery service and its state.
            container.Register<ICashRecoveryService, CashRecoveryService>()
                     .InstancePerMatchingLifetimeScope("Authenticated");
            container.Register<IPaymentsRecoveryFlowTracker, CashPaymentsRecoveryFlowTracker>();
            container.Register<ICashPaymentsAnalytics, CashPaymentsAnalytics>();
            container.Register<ICashPaymentExtraConverter, CashPaymentExtraConverter>();
            
            // The server API client, and the issue factory that wraps failed payments in
            // PaymentFailedIssue objects.
            container.Register<IAppServerCashApi, AppServerCashApi>();
            container.Register<ICashPaymentFailedIssueFactory, DefaultCashPaymentFailedIssueFactory>();
        }
    }
}

/*
 * Fills the container with the payment services. The older payments, cash flow and in-game
 * currency modules load first into the same builder, followed by this module's own registrations.
 * Most registrations leave the lifetime to the container's default. The event manager, recovery
 * tracker and SDK get one instance per authenticated lifetime scope, and the popup views are
 * externally owned.
 */
using BB.Features.Composition.Infra;
using BB.Features.Payments.Commands;
using BB.Features.Payments.Common;
using BB.Features.Payments.Common.ErrorHandling;
using BB.Features.Payments.Common.Events;
using BB.Features.Payments.Common.GenericFactory;
using BB.Features.Payments.Common.Ui;
using BB.Features.Payments.Common.Ui.Factories;
using BB.Features.Payments.Common.Ui.Views;
using BB.Features.Payments.Flows.Modules.Cash.Composition;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Composition;
using BB.Features.Payments.Recovery;
using BB.Features.Payments.Sdk;
using Ioc;

namespace BB.Features.Payments.Composition
{
    /// <summary>
    /// The payments: the facade that buys a product and handles its ticket, the commands and
    /// factories it goes through, the payment popups, recovery and the SDK start; the cash and
    /// in-game-currency flows and the older cash payment flow they rest on come from their own
    /// modules.
    /// </summary>
    public class PaymentsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // These sub-modules add their registrations to the same builder before the ones below.
            new PaymentsOldModule().Load(container);
            new CashFlowModule().Load(container);
            new InGameCurrencyFlowModule().Load(container);

            container.Register<IPaymentsFacade, PaymentsFacade>();
            container.Register<IBuyProductCommand, BuyProductCommand>();
            container.Register<IHandlePaymentTicketCommand, HandlePaymentTicketCommand>();
            container.Register<ICheckProductAvailabilityCommand, CheckProductAvailabilityCommand>();
            container.Register<IInitializePaymentsCommand, InitializePaymentsCommand>();
            container.Register<IPaymentsConverter, PaymentsConverter>();
            // Open generic registration: IPaymentsFactory<T> resolves to PaymentsFactory<T> for
            // any T.
            container.RegisterGeneric(typeof(PaymentsFactory<>))
                .As(new[] { typeof(IPaymentsFactory<>) });
            // One event manager per session: what the commands dispatch reaches the listeners
            // of the same session.
            container.Register<PaymentsEventManager>()
                .As<IPaymentsEventProducer>()
                .As<IPaymentsEventDispatcher>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            container.Register<IPaymentsAnalytics, PaymentsAnalytics>();
            container.Register<IPaymentsErrorHandler, PaymentsErrorHandler>();
            // Scoped to the authenticated session, so every resolve within one session gets the
            // same tracker, and a new scope gets a new one.
            container.Register<IPaymentsRecoveryTracker, PaymentsRecoveryTracker>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            // The recovery controller is registered through the controller helper rather than as
            // an interface mapping.
            container.RegisterController<PaymentsRecoveryController>();
            // One SDK instance per authenticated session, shared by everything resolved in that
            // scope.
            container.Register<IInAppPurchasesSdk, InAppPurchasesSdk>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            container.Register<IPurchaseCompleteRewardsPrioritizer, PurchaseCompleteRewardsPrioritizer>();
            container.Register<IShowPreliminaryPurchaseInfoCommand, ShowPreliminaryPurchaseInfoCommand>();

            container.Register<IPaymentsViewsFacade, PaymentsViewsFacade>();
            container.Register<IPaymentsViewsFactory, PaymentsViewsFactory>();
            container.Register<IPaymentsPathResolver, PaymentsPathResolver>();
            // ExternallyOwned: the container does not dispose these popups when its scope ends;
            // whoever shows a popup is responsible for disposing it.
            container.Register<IPaymentsSuccessPopup, PaymentsSuccessPopup>().ExternallyOwned();
            container.Register<IPaymentsInterruptedPopup, PaymentsInterruptedPopup>().ExternallyOwned();
            container.Register<IPaymentsRestrictedPopup, PaymentsRestrictedPopup>().ExternallyOwned();
            container.Register<IPendingPurchasePopup, PendingPurchasePopup>().ExternallyOwned();
            container.Register<IUnableToCompletePendingPurchasePopup, UnableToCompletePendingPurchasePopup>().ExternallyOwned();
        }
    }
}

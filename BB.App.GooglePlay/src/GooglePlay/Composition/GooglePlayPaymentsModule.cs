/*
 * Registers the Google Play implementations of the payment feature in the dependency container.
 * Store-facing parts such as the billing service, purchase service, SKU provider and product
 * provider are single instances. The payment service, verifiers, factory and storage get one
 * instance per lifetime scope tagged "Authenticated". Payment storage sits on a keyed "Payments"
 * key-value store backed by the "Payments" directory.
 */
using BB.App.GooglePlay.Payments;
using BB.App.GooglePlay.Payments.Cash;
using BB.Features.Composition.Infra;
using BB.Features.Payments;
using BB.Features.Payments.Cash;
using BB.Features.Payments.Cash.Flow;
using BB.Features.Payments.Cash.Models.Payments.Purchases;
using BB.Features.Payments.Flows.Modules.Cash.Core;
using BB.Features.Payments.Flows.Modules.Cash.Core.Factories;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using Core.Settings;
using Core.Storage;
using Ioc;
using InAppPurchases;
using InAppPurchases.GooglePlay;

namespace BB.App.GooglePlay.Composition
{
    internal class GooglePlayPaymentsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<GooglePlayBillingService>()
                .SingleInstance();
            container.Register<IPurchaseService<GooglePlayPurchase, PaymentExtra>,
                    GooglePlayPurchaseService<PaymentExtra>>()
                .SingleInstance();
            container.Register<IPaymentObserver<GooglePlayPurchase, PaymentExtra>, PaymentObserverStub<GooglePlayPurchase, PaymentExtra>>()
                .SingleInstance();
            container.Register<PaymentContext<GooglePlayPurchase, PaymentExtra>>()
                .SingleInstance();
            container.Register<IGooglePlayPurchaseObserver, GooglePlayPurchaseObserver>()
                .SingleInstance();
            
            container.Register<ISkuTypeProvider, GooglePlaySkuTypeProvider>()
                .SingleInstance();

            // One registration exposes PaymentService through both the generic and the
            // PaymentExtra-specific interface, scoped to the "Authenticated" lifetime scope.
            container.Register<PaymentService<GooglePlayPurchase, PaymentExtra>>()
                .As<IPaymentService>()
                .As<IPaymentService<PaymentExtra>>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            container.Register<IDebugPaymentService, DebugPaymentService<GooglePlayPurchase, PaymentExtra>>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            container.Register<IPaymentFactory<GooglePlayPurchase, PaymentExtra>, PaymentFactory<GooglePlayPurchase>>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            // Keyed "Payments" file-per-key store, built with the IDirectory resolved by the name
            // "Payments".
            container.Register<Core.Settings.IKeyValueStorage, Core.Settings.FilePerKeyValueStorage> ().Keyed ("Payments")
                .WithResolveNamedParameter<IResolveRegistrationInfo> (typeof (IDirectory), "Payments");
            // The storage receives the "Payments" keyed store registered above and is also exposed
            // as IPaymentExtraStorage.
            container.Register<IPaymentStorage<GooglePlayPurchase, PaymentExtra>, BB.Features.Payments.Cash.PaymentStorage<GooglePlayPurchase>>().As<IPaymentExtraStorage<PaymentExtra>>() .WithResolveNamedParameter<IResolveRegistrationInfo> (typeof(IKeyValueStorage), "Payments")
                .InstancePerMatchingLifetimeScope ("Authenticated");
            container.Register<ICashPaymentStoreSpecificParamsFactory<GooglePlayPurchase>, 
                GooglePlayCashPaymentStoreSpecificParamsFactory>()
                .SingleInstance();
            container.Register<IOldPaymentVerifier<GooglePlayPurchase>,
                    OldPaymentVerifier<GooglePlayPurchase>>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            container.Register<IPaymentVerifier<GooglePlayPurchase, PaymentExtra>,
                    PaymentVerifier<GooglePlayPurchase>>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            // Uses the Play-backed product provider when UseStorePrice on the resolved
            // IPaymentsSettings is true, and the stub otherwise.
            container.RegisterBasedOnCondition<IProductProvider, GooglePlayProductProvider, ProductProviderStub>(
                    c => c.Resolve<IPaymentsSettings>().UseStorePrice)
                .SingleInstance();
            // These two have no lifetime call, so they take the container's default lifetime.
            container.Register<IPurchaseErrorProvider,
                GooglePlayPurchaseErrorProvider>();
            container.Register<IPurchaseModelProvider,
                GooglePlayPurchaseModelProvider>();
        }
    }
}

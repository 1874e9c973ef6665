/*
 * Registers the older cash payment flow services and their storage in the container, then loads
 * the cash payments and subscriptions modules on top.
 */
using BB.Features.Composition.Infra;
using BB.Features.Payments.Cash;
using BB.Features.Payments.Cash.Analytics;
using BB.Features.Payments.Cash.Composition;
using BB.Features.Payments.Cash.Flow;
using BB.Features.Payments.Cash.Subscriptions;
using Core.Settings;
using Core.Storage;
using Ioc;

namespace BB.Features.Payments.Composition
{
	public class PaymentsOldModule: ICompositionModule
	{
		public void Load(ContainerBuilder container)
		{
			// Services scoped to "Authenticated" get one instance per matching lifetime scope,
			// shared within it; registrations without a lifetime call use the container's default.
			container.RegisterForDecorating<ICashPaymentFlow, CashPaymentFlow>().
				InstancePerMatchingLifetimeScope("Authenticated");
			container.Register<IPaymentFlowInstrumentation, PaymentFlowInstrumentation>().
				InstancePerMatchingLifetimeScope("Authenticated");
			container.Register<IRecoveryExtraIndexProvider, RecoveryExtraIndexProvider>().
				InstancePerMatchingLifetimeScope("Authenticated");
			container.Register<ICashPaymentFlowAnalytics, CashPaymentFlowAnalytics>();
			container.Register<IPaymentExtraFactory, PaymentExtraFactory>();
			container.Register<IPaymentFlowApi, PaymentFlowApi>();
			container.RegisterForDecorating<IExecuteProductPurchaseCommand, ExecuteProductPurchaseCommand>().
				InstancePerMatchingLifetimeScope("Authenticated");

			// Payments gets its own key-value storage: the registration is keyed "Payments" and
			// its IDirectory is resolved by the same key, so consumers must request it by that key
			// and a directory keyed "Payments" must be registered.
			container.Register<IKeyValueStorage, FilePerKeyValueStorage>().
				InstancePerMatchingLifetimeScope("Authenticated").
				WithParameter(new CustomParameter(typeof(IDirectory), c => c.ResolveKeyed<IDirectory>("Payments"))).
				Keyed("Payments");

			container.Register<IShowPurchaseCompleteCommand, ShowPurchaseCompleteCommand>();
			container.Register<IPaymentFlowResultHandler, PaymentFlowResultHandler>();
			container.Register<IPurchasedRewardsFilter, PurchasedRewardsFilter>();
			// A single settings instance serves the whole container, across all lifetime scopes.
			container.Register<IPaymentsSettings, PaymentsSettings>().SingleInstance();

			new CashPaymentsModule().Load(container);
			new SubscriptionsModule().Load(container);
		}
	}
}

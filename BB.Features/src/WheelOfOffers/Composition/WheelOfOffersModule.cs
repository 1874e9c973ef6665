/*
 * Wires the wheel of offers feature into the container by registering its API, reward helpers,
 * controller, data provider, commands, reward handler and scene views, each mostly paired with the
 * interface it is resolved by.
 */
using BB.Features.Composition.Infra;
using BB.Features.WheelOfOffers.Api;
using BB.Features.WheelOfOffers.Controller;
using BB.Features.WheelOfOffers.Infra;
using BB.Features.WheelOfOffers.Utils;
using BB.Features.WheelOfOffers.Views;
using Ioc;

namespace BB.Features.WheelOfOffers.Composition
{
	/// <summary>
	/// The data provider is shared per Authenticated lifetime scope, so it is rebuilt for each
	/// signed in session.
	/// </summary>
	public class WheelOfOffersModule : ICompositionModule
	{
		public void Load(ContainerBuilder container)
		{
			container.Register<IWheelOfOffersApi, WheelOfOffersApi>();
			// The reward string provider has no interface here, so dependents request the concrete
			// class.
			container.Register<WheelOfOffersRewardStringProvider>();
			container.Register<IWheelOfOffersRewardsViewFactory, WheelOfOffersRewardsViewFactory>();

			container.RegisterController<WheelController>();
			container.Register<WheelOfOffersDataProvider>().AsImplementedInterfaces().InstancePerMatchingLifetimeScope("Authenticated");
			container.Register<IWheelOfOffersShowCommand, WheelOfOffersShowCommand>();
			container.Register<IWheelOfOffersProcessResultCommand, WheelOfOffersProcessResultCommand>();
			container.Register<IWheelOfOffersDisplayWheelAndPopupCommand, WheelOfOffersDisplayWheelAndPopupCommand>();
			container.Register<IWheelOfOffersRewardHandler, WheelOfOffersRewardHandler>();
			// The popup, reward item and wheel scene go through RegisterContentView rather than
			// plain Register, unlike the services above.
			container.RegisterContentView<IWheelPurchaseConfirmationPopup, WheelPurchaseConfirmationPopup>();
			container.RegisterContentView<IWheelRewardItemView, WheelRewardItemView>();
			container.RegisterContentView<IWheelSceneView, WheelSceneView>();
		}
	}
}

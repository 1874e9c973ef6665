/*
 * Registers the gift center's parts in the dependency container: controllers, friends lookup,
 * inbox timers and counters, gift center services, content views, and then tutorial, coupon and
 * bonus parts through three private helpers that Load calls at its end. Load only adds
 * registrations to the given builder and resolves nothing itself; the one resolve call sits inside
 * the Func<IOpenGiftCenterCommand> delegate and runs only when that delegate is invoked. Several
 * session-bound services are tied to the "Authenticated" lifetime scope, so each login scope gets
 * its own instance.
 */
using System;
using BB.Assets.Download;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.Gifts;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Composition.Infra;
using BB.Features.ErrorHandling;
using BB.Features.GiftCenter.Bonuses;
using BB.Features.GiftCenter.Bonuses.Views;
using BB.Features.GiftCenter.Communication;
using BB.Features.GiftCenter.Coupons;
using BB.Features.GiftCenter.Coupons.Analytics;
using BB.Features.GiftCenter.Coupons.Views;
using BB.Features.GiftCenter.Events;
using BB.Features.GiftCenter.FeaturedSystem;
using BB.Features.GiftCenter.Icon;
using BB.Features.GiftCenter.InboxGifts;
using BB.Features.GiftCenter.InboxTimers;
using BB.Features.GiftCenter.Models;
using BB.Features.GiftCenter.Tutorial.Commands;
using BB.Features.GiftCenter.Tutorial.Configs;
using BB.Features.GiftCenter.Tutorial.Views;
using BB.Features.GiftCenter.Utils;
using BB.Features.GiftCenter.Views;
using BB.Features.GiftCenter.Views.Banner;
using BB.Features.GiftCenter.Views.GiftItems;
using BB.Features.Infra;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.SocialNetwork.Friends;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.Store.Models;
using ContentSystem;
using Core;
using Ioc;
using Monosyne;

namespace BB.Features.GiftCenter.Composition
{
	public class GiftCenterModule : ICompositionModule
	{
		public void Load(ContainerBuilder container)
		{
			// Controllers go through RegisterController, unlike the services below; the daily and
			// ordinary inbox controllers are registered next to the general inbox controller.
			container.RegisterController<GiftCenterController>();
			container.RegisterController<GiftCenterIconController>();
			container.RegisterController<SendGiftsController>();
			container.RegisterController<InboxController>();
			container.RegisterController<DailyGiftsInboxController>();
			container.RegisterController<OrdinaryGiftsInboxController>();

			// FriendsProvider is registered for decorating and FriendsCache wraps it, so callers
			// of IFriendsProvider get the cached version and FriendsCache receives the real
			// provider.
			container.RegisterForDecorating<IFriendsProvider, FriendsProvider>();
			container.RegisterDecorator<IFriendsProvider, FriendsCache>();

			container.Register<IFriendsFacade, FriendsFacade>();
			container.Register<ISendFriendRequestFacade, SendFriendRequestFacade>();

			container.Register<IGiftCenterApi, GiftCenterApi>();

			container.Register<SocialMessageFactory>();

			// Externally owned, so the container never disposes this service; whoever owns it must
			// release it.
			container.Register<IGiftManualExpirationService, GiftManualExpirationService>()
				.ExternallyOwned();

			// One timers collector per "Authenticated" scope, so timer requests are not shared
			// across login sessions.
			container.Register<IRequestCollector<InboxTimerDto>, InboxTimersCollector>()
				.InstancePerMatchingLifetimeScope("Authenticated");

			// The repository is exposed under every interface it implements, and one instance per
			// authenticated scope backs all of them, the same scope as the timers collector above.
			container.Register<InboxTimersRepository>()
				.AsImplementedInterfaces()
				.InstancePerMatchingLifetimeScope("Authenticated");

			container.Register<IInboxTimersFacade, InboxTimersFacade>();

			container.Register<IOpenGiftCenterCommand, OpenGiftCenterCommand>();
			container.Register<IMapPanelFeatureLauncher, GiftCenterMapPanelFeatureLauncher>();

			// Hands out a factory rather than a command, so each invocation resolves a fresh
			// IOpenGiftCenterCommand at call time.
			container.RegisterDelegate(resolver => new Func<IOpenGiftCenterCommand>(() => resolver.Resolve<IOpenGiftCenterCommand>()));

			// The IFramePulse argument is pinned to the registration named "FramePulse"; the
			// service is externally owned and not disposed by the container.
			container.Register<GiftCenterService>()
				.WithParameter(new ResolvedParameter(typeof(IFramePulse), "FramePulse"))
				.ExternallyOwned();
			
			container.Register<IInboxApiCallActionHandler, InboxApiCallActionHandler>();

			// One counter service per authenticated scope, so gift counts reset with each login
			// scope.
			container.Register<IGiftsCounterService, GiftsCounterService>()
				.InstancePerMatchingLifetimeScope("Authenticated");
			// A single per-session instance serves both as an update-response processor and as an
			// auth-scope initializer.
			container.Register<InboxCounterUpdateProcessor>()
				.As<ICheckUpdatesResponseProcessor>()
				.As<IAuthScopeInitializer>()
				.InstancePerMatchingLifetimeScope("Authenticated");

			container.Register<IInboxErrorHandlerCommand, InboxErrorHandlerCommand>();
			container.Register<IInboxGiftedItemProvider, InboxGiftedItemProvider>();

			// Views.Characters resolves through the enclosing namespace to the type in
			// BB.Features.GiftCenter.Views.
			container.RegisterContentView<Views.Characters>();
			container.RegisterContentView<FriendItem>();

			// These gift item views are registered by concrete type only, so consumers resolve
			// them by class rather than through an interface.
			container.RegisterContentView<CreditItem>();
			container.RegisterContentView<FreeSpinItem>();
			container.RegisterContentView<PowerUpItem>();

			// One component type answers for both restricted template interfaces.
			container.Register<RestrictedFriendTemplateComponent>()
				.As<IRestrictedInviteFriendTemplateComponent>()
				.As<IRestrictedGiftFriendTemplateComponent>();

			// When an interface is given, RegisterContentView maps that interface to the view
			// class, so consumers depend on IFriendsView and not on FriendsView.
			container.RegisterContentView<IFriendsView, FriendsView>();

			container.Register<IGiftCenterTooltipFactory, GiftCenterTooltipFactory>();

			container.RegisterContentView<IGiftCenterView, GiftCenterView>();
			container.RegisterContentView<IGiftIcon, GiftIconView>();

			container.RegisterContentView<IGiftLimitPopup, GiftLimitPopup>();

			container.RegisterContentView<IInboxContentView, InboxContentView>();
			container.RegisterContentView<IInboxGiftItemView, InboxGiftItemView>();
			container.RegisterContentView<IInboxView, InboxView>();
			container.RegisterContentView<GenericGiftCenterTooltip>();

			container.RegisterContentView<IGiftCenterBanner, GiftCenterBanner>();

			container.Register<IInboxGiftItemViewFactory, InboxGiftItemViewFactory>();

			// The event aggregator is per authenticated scope, so everything resolved within one
			// session publishes and subscribes on the same instance.
			container.Register<GiftCenterEventAggregator>()
				.InstancePerMatchingLifetimeScope("Authenticated");

			container.Register<ISendGiftTextProvider, SendGiftTextProvider>();
			
			// Settings are per authenticated scope like the aggregator, so values are not shared
			// between login scopes.
			container.Register<IGiftCenterSettings, GiftCenterSettings>()
				.InstancePerMatchingLifetimeScope("Authenticated");

			// The helpers only add further registrations to the same builder.
			RegisterTutorial(container);
			RegisterCoupons(container);
			RegisterBonuses(container);
		}

		private static void RegisterCoupons(ContainerBuilder container)
		{
			container.RegisterController<CouponsInboxController>();
			
			container.Register<IInboxCouponViewFactory, InboxCouponViewFactory>();
			// The container will not dispose coupon item views; whoever resolves them is
			// responsible for releasing them.
			container.Register<IInboxCouponItemView, InboxCouponItemView>()
				.ExternallyOwned();
			container.Register<IInboxCouponModelConverter, InboxCouponModelConverter>();
			container.Register<IInboxCouponPathResolver, InboxCouponPathResolver>();
			
			container.Register<ICouponAnalytics, CouponAnalytics>();
		}
		
		private static void RegisterTutorial(ContainerBuilder container)
		{
			container.Register<IShowGiftCenterTutorialCommand, ShowGiftCenterTutorialCommand>();
			// The tutorial config is kept once per authenticated scope, while the tutorial command
			// and popup carry no scope setting here.
			container.Register<IGiftCenterTutorialConfig, GiftCenterTutorialConfig>()
				.InstancePerMatchingLifetimeScope("Authenticated");
			
			container.RegisterContentView<IGiftCenterTutorialPopup, GiftCenterTutorialPopup>();
		}

		/// <summary>
		/// Same role as the other helpers, with the builder parameter named builder instead of
		/// container.
		/// </summary>
		private static void RegisterBonuses(ContainerBuilder builder)
		{
			// The two bonus inbox controllers are registered separately, in the same way as the
			// controllers in Load.
			builder.RegisterController<BonusesInboxController>();
			builder.RegisterController<BonusViewsInboxController>();

			// The bonus item view gets the loader registered as "SafeRemoteResourceLoader" instead
			// of the default IRemoteResourceLoader.
			builder.RegisterContentView<IInboxBonusItemView, InboxBonusItemView>()
				   .WithResolveNamedParameter(typeof(IRemoteResourceLoader), "SafeRemoteResourceLoader");
		}
	}
}

/*
 * Registers the passport feature's services, controllers and content views with the container.
 * Settings, the data provider, the stamp collector and the stamp repository are scoped to the
 * "Authenticated" lifetime scope, so they are shared within it. The other registrations use the
 * container's default lifetime. Each group pairs a controller with the views it shows: passport
 * and tabs, stamps, country selection, inventory with postcards and collection items, custom
 * daubers, and avatar frames.
 */
using BB.Features.Composition.Infra;
using BB.Features.Passport.Analytics;
using BB.Features.Passport.Commands;
using BB.Features.Passport.DataProviders;
using BB.Features.Passport.Elements.Daubers;
using BB.Features.Passport.Elements.Flags;
using BB.Features.Passport.Popups.Country;
using BB.Features.Passport.Popups.Daubers;
using BB.Features.Passport.Popups.Daubers.Views;
using BB.Features.Passport.Settings;
using BB.Features.Passport.Controllers;
using BB.Features.Passport.Tabs.Achievements;
using BB.Features.Passport.Tabs.UserInfo;
using BB.Features.Passport.Tabs.UserInfo.Stamps;
using BB.Features.Passport.Tabs.UserInfo.UserInfoPage;
using BB.Features.Passport.Tabs.UserInfo.UserInfoPage.ExperienceTooltip;
using BB.Features.Passport.Tabs.UserInfo.Stamps.Views;
using BB.Features.Passport.Views;
using Ioc;

namespace BB.Features.Passport.Composition
{
	public class PassportModule : ICompositionModule
	{
		public void Load(ContainerBuilder container)
		{
			// Settings are exposed under every interface they implement, all resolving to one
			// instance per Authenticated scope.
			container.Register<PassportFeatureSettings>().AsImplementedInterfaces().InstancePerMatchingLifetimeScope("Authenticated");
			container.Register<IPassportDataProvider, PassportDataProvider>().InstancePerMatchingLifetimeScope("Authenticated");
			
			// Command, analytics and element factories are registered without a scope, so they
			// resolve under the container's default lifetime.
			container.Register<IOpenPassportCommand, OpenPassportCommand>();
			container.Register<IPassportAnalytics, PassportAnalytics>();
			container.Register<IDauberViewFactory, DauberViewFactory>();
			container.Register<IFlagViewFactory, FlagViewFactory>();
			container.Register<IFlagView, FlagView>();
			
			container.RegisterController<PassportController>();
			container.RegisterController<UserInfoTabController>();
			container.RegisterController<UserInfoPageController>();
			container.RegisterController<AchievementsTabController>();
			container.RegisterContentView<IPassportPopup, PassportPopup>();
			container.RegisterContentView<IUserInfoPageView, UserInfoPageView>();
			container.RegisterContentView<IExperienceTooltipView, ExperienceTooltipView>();
			
			container.RegisterController<StampsController>();
			container.RegisterContentView<IStampTemplateView, StampTemplateView>();
			container.RegisterContentView<IStampsView, StampsView>();
			
			container.RegisterController<SelectCountryController>();
			container.RegisterContentView<ISelectedView, SelectedView>();
			// The countries view implementation comes from the inventory's country namespace,
			// reused here under the passport interface.
			container.RegisterContentView<IPassportCountriesView, Inventory.UserInfo.Country.CountriesView>();
			container.RegisterContentView<IPassportSelectCountryPopup, PassportSelectCountryPopup>();

			container.RegisterController<Popups.Inventory.InventoryController>();
			container.RegisterContentView<Popups.Inventory.Views.IPassportInventoryPopup, Popups.Inventory.Views.PassportInventoryPopup>();
			container.Register<Popups.Inventory.Commands.IOpenInventoryCommand, Popups.Inventory.Commands.OpenInventoryCommand>();

			container.RegisterController<Popups.Inventory.CityPostcards.CityPostcardsController>();
			container.RegisterContentView<Popups.Inventory.CityPostcards.Views.IPassportCityPostcardsView,
				Popups.Inventory.CityPostcards.Views.PassportCityPostcardsView>();
			// Template views and bindings are registered by concrete type, so consumers resolve
			// them by class rather than by interface.
			container.RegisterContentView<Popups.Inventory.CityPostcards.Views.CityPostcardTemplateView>();
			container.Register<Popups.Inventory.CityPostcards.CityPostcardsBinding>();
			
			container.RegisterController<Popups.Inventory.CityCollectionItems.CityCollectionItemsController>();
			container.RegisterContentView<Popups.Inventory.CityCollectionItems.Views.ICityCollectionItemsView,
				Popups.Inventory.CityCollectionItems.Views.CityCollectionItemsView>();
			container.RegisterContentView<Popups.Inventory.CityCollectionItems.Views.CityCollectionItemTemplateView>();
			container.Register<Popups.Inventory.CityCollectionItems.CityColletionItemBinding>();
			
			container.RegisterController<CustomDaubersController>();
			container.RegisterContentView<ICustomDaubersPopup, CustomDaubersPopup>();
			container.RegisterContentView<ICustomDauberTemplateView, CustomDauberTemplateView>();

			container.RegisterController<Popups.AvatarFrames.AvatarFramesController>();
			container.RegisterContentView<Popups.AvatarFrames.Views.IAvatarFramesPopup, Popups.AvatarFrames.Views.AvatarFramesPopup>();
			container.RegisterContentView<Popups.AvatarFrames.Views.IAvatarFrameTemplateView, Popups.AvatarFrames.Views.AvatarFrameTemplateView>();
			container.Register<Popups.AvatarFrames.ISocialNetworkAvatarFrameViewFactory,
				Popups.AvatarFrames.Views.SocialNetworkAvatarFrameViewFactory>();

			// The collector and the repository share the Authenticated scope, so stamps collected
			// there land in the same repository instance that other services in that scope
			// resolve.
			container.Register<Communication.IRequestCollector<Communication.Authentication.Dto.StampDto>, Common.StampsCollector>().InstancePerMatchingLifetimeScope("Authenticated");
			container.Register<Common.IStampsRepository, Common.StampsRepository>().InstancePerMatchingLifetimeScope("Authenticated");
			// CityTabManager holds no state, so the default lifetime is enough.
			container.Register<Common.ICityTabManager, Common.CityTabManager>();
		}
	}
}

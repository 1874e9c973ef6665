/*
 * Registers the piggy feature's controllers, views, services and commands in the container.
 * Services that hold piggy state, settings, notifications, events, expiration observation and
 * status are scoped to the lifetime scope tagged Authenticated, so they share one instance inside
 * it. Registrations without a lifetime call keep the builder's default. Many views are marked
 * ExternallyOwned. Tooltip triggers, tooltip behaviours and notification managers are each chosen
 * from a pair by whether the device's screen layout is NonMobile.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Infra;
using BB.Features.LoadingMonitoring;
using BB.Features.Models.Piggy;
using BB.Features.Models.Rewards;
using BB.Features.Piggy.Common;
using BB.Features.Piggy.Common.Communication;
using BB.Features.Piggy.Common.Controllers;
using BB.Features.Piggy.Common.Data;
using BB.Features.Piggy.Common.Views;
using BB.Features.Piggy.Common.Views.MainPopup;
using BB.Features.Piggy.Common.Views.TopPanel;
using BB.Features.Rewards.Command;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using Monosyne.Tools;
using Core;
using Core.Events;
using Core.Storage;
using Ioc;
using Telrania.Serialization;

namespace BB.Features.Piggy.Composition
{
	public class PiggyModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.Register<IMapPanelFeatureLauncher, PiggyMapPanelFeatureLauncher>();
			// PiggyMainPopupController is the type OpenPiggyCommand asks the controller command to
			// create and re-create.
			builder.RegisterController<PiggyMainPopupController>();
			builder.RegisterController<PiggyBreakButtonController>();
			builder.RegisterController<PiggyInfoPagesController>();
			builder.RegisterController<PiggyBreakPopupController>();
			builder.RegisterController<PiggyWidgetTooltipController>();
			builder.Register<IPiggyMainPopupControllersFactory, PiggyMainPopupControllersFactory>();
			builder.Register<IPiggyPromoWidgetView, PiggyPromoWidgetView>().ExternallyOwned();
			builder.RegisterContentView<IPiggyWidgetTooltip, PiggyWidgetTooltip>();
			builder.RegisterContentView<IPiggyStatusTooltip, PiggyStatusTooltip>();
			builder.RegisterContentView<IPiggyMainPopup, PiggyMainPopup>();
			builder.Register<IPiggyPromoMainPopup, PiggyPromoMainPopup>().ExternallyOwned();
			builder.RegisterContentView<IPiggyBreakPopup, PiggyBreakPopup>();
			builder.Register<IPiggyPromoBreakPopup, PiggyPromoBreakPopup>().ExternallyOwned();
			builder.RegisterContentView<IPiggyFlyingRewardView, PiggyFlyingRewardView>();
			builder.Register<IPiggyInstructionPopup, PiggyInstructionPopup>().ExternallyOwned();
			builder.RegisterContentView<IPiggyBreakButtonView, PiggyBreakButtonView>();
			builder.Register<IPiggyPromoBreakButtonView, PiggyPromoBreakButtonView>().ExternallyOwned();
			builder.Register<IPiggyInfoPageContainer, PiggyInfoPageContainer>().ExternallyOwned();
			builder.Register<IPiggyInfoPageView, PiggyInfoPageView>().ExternallyOwned();
			builder.Register<IPiggyPromoInfoPageView, PiggyPromoInfoPageView>().ExternallyOwned();
			builder.Register<IPiggyViewsFactory, PiggyViewsFactory>();
			builder.Register<IPiggyPathResolver, PiggyPathResolver>();
			// One PiggyService registration serves both IPiggyService and
			// ICheckUpdatesResponseProcessor within an Authenticated scope. Whatever handles
			// check-updates responses through it and the piggy commands therefore read the same
			// instance.
			builder.Register<PiggyService>().As<IPiggyService>().As<ICheckUpdatesResponseProcessor>().InstancePerMatchingLifetimeScope("Authenticated");
			builder.Register<IPiggySettings, PiggySettings>().InstancePerMatchingLifetimeScope("Authenticated");
			builder.Register<IPiggyPrsStatusService, PiggyPrsStatusService>().InstancePerMatchingLifetimeScope("Authenticated");
			builder.Register<IPiggyExpirationUpdateObserver, PiggyExpirationUpdateObserver>().InstancePerMatchingLifetimeScope("Authenticated");
			builder.Register<IPiggyPromoFieldsBinder, PiggyPromoFieldsBinder>();
			// The events aggregator is registered only as its concrete class, so consumers must
			// depend on PiggyEventsAggregator itself.
			builder.Register<PiggyEventsAggregator>().InstancePerMatchingLifetimeScope("Authenticated");
			builder.Register<IPiggyMobileNotificationsSettings, PiggyMobileNotificationsSettings>().InstancePerMatchingLifetimeScope("Authenticated");
			builder.Register<IPiggyNonMobileNotificationsSettings, PiggyNonMobileNotificationsSettings>().InstancePerMatchingLifetimeScope("Authenticated");
			builder.Register<IPiggyApi, PiggyApi>();
			builder.Register<IPiggyConverter, PiggyConverter>();
			// TriggerPiggyCommand receives IOpenPiggyCommand from this registration. When both are
			// resolved inside an Authenticated scope, they see the same IPiggyService.
			builder.Register<IOpenPiggyCommand, OpenPiggyCommand>();
			builder.Register<ITriggerPiggyCommand, TriggerPiggyCommand>();
			builder.Register<IGetPiggyDataCommand, GetPiggyDataCommand>();
			builder.Register<IPiggyAnalytics, PiggyAnalytics>();
			builder.Register<IPiggyStatusTooltipBehaviour, PiggyStatusTooltipBehaviour>();
			
			// Each of the three conditions reads IDeviceInfo.ScreenLayoutType through the
			// resolving context and compares it with NonMobile.
			builder.RegisterBasedOnCondition<IPiggyWidgetTooltipTrigger, PiggyHoverWidgetTooltipTrigger, PiggyClickWidgetTooltipTrigger>(
				c => c.Resolve<BB.Device.IDeviceInfo>().ScreenLayoutType == BB.Device.ScreenLayoutType.NonMobile)
				.ExternallyOwned();
			builder.RegisterBasedOnCondition<IPiggyWidgetTooltipBehaviour, PiggyWidgetNonMobileTooltipBehaviour, PiggyWidgetMobileTooltipBehaviour>(
				c => c.Resolve<BB.Device.IDeviceInfo>().ScreenLayoutType == BB.Device.ScreenLayoutType.NonMobile)
				.ExternallyOwned();
			// Unlike the two tooltip pairs, the notifications manager is scoped to Authenticated
			// rather than externally owned. This matches the lifetime of the mobile and non-mobile
			// notification settings registered above.
			builder.RegisterBasedOnCondition<IPiggyNotificationsManager, PiggyNonMobileNotificationsManager, PiggyMobileNotificationsManager>(
				c => c.Resolve<BB.Device.IDeviceInfo>().ScreenLayoutType == BB.Device.ScreenLayoutType.NonMobile)
				.InstancePerMatchingLifetimeScope("Authenticated");
		}
	}
}

/*
 * Registers the slot machine's commands, services, view factories, layout, data providers,
 * controllers, state machine and tutorial with the container. Load runs eight private registration
 * groups in a fixed sequence. Most components are tied to the lifetime scope tagged "Slot", so
 * each such scope holds one shared instance that every consumer inside it receives; registrations
 * without a lifetime call use the container's default. Several components are exposed under more
 * than one interface, so those interfaces resolve to the same per-scope object.
 */
using BB.Device;
using BB.Features.AchievementBadges;
using BB.Features.Bsn.RoomFriendInviteBlocking;
using BB.Features.Composition.Infra;
using BB.Messaging;
using BB.Slots.Common.Commands;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.StateMachine;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Flow.StateMachine.States;
using BB.Slots.Common.Networking;
using BB.Slots.Common.Networking.Services;
using BB.Slots.Common.Reels.Anticipator;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Ui.Popups;
using BB.Slots.Common.Views;
using BB.Slots.Common.Views.Layout;
using BB.Slots.Common.Views.Wrappers;
using BB.Slots.Features.AchievementBadges;
using BB.Slots.Features.BigWinWheels.Controllers;
using BB.Slots.Features.Chat.Controllers;
using BB.Slots.Features.Common.Views;
using BB.Slots.Common.Controllers;
using BB.Slots.Common.Info;
using BB.Slots.Features.FreeSpinsForever.Common.Commands;
using BB.Slots.Features.PickGames.Common.Composition;
using BB.Slots.Features.SelectionGames.Composition;
using BB.Slots.Features.Tutorial.Controllers;
using BB.Slots.Features.Tutorial.Steps;
using Ioc;
using BB.Features.SocialNetwork.Friends.Communication;

namespace BB.Slots.Composition
{
	/// <summary>
	/// Defines a module for structuring common ServiceLocator registrations.
	/// </summary>
	internal class MachineModule : ICompositionModule
	{
		/// <summary>
		/// Each group only adds registrations to the builder and nothing is resolved here. The
		/// lambdas given to the builder run later, when a component is requested.
		/// </summary>
		public void Load(ContainerBuilder container)
		{
			RegisterCommands(container);
			RegisterServices(container);
			RegisterSceneFactory(container);
			RegisterLayout(container);
			RegisterDataProviders(container);
			RegisterControllers(container);
			RegisterStateMachine(container);
			RegisterTutorial(container);
		}

		/// <summary>
		/// Commands have no lifetime call, so they get the container's default lifetime rather than
		/// a shared "Slot" instance.
		/// </summary>
		private static void RegisterCommands(ContainerBuilder container)
		{
			container.Register<IShareBigWinImageCommand, ShareBigWinImageCommand>();
			container.Register<IShowBigWinPopupCommand, ShowBigWinPopupCommand>();

			container.Register<IGetFreeSpinsForeverCoinsCommand, GetFreeSpinsForeverCoinsCommand>();
		}

		private static void RegisterServices(ContainerBuilder container)
		{
			// Takes the messaging service registered under the key "IMessagingService" and makes
			// it available for decoration within each "Slot" scope.
			container.RegisterForDecorating
					(c => c.ResolveKeyed<Messaging.IMessagingService>("IMessagingService"))
					.InstancePerMatchingLifetimeScope("Slot");
			container.Register<ISlotRoomConnectionService, IxtalorSlotRoomConnectionService>()
					.InstancePerMatchingLifetimeScope("Slot");
			container.RegisterForDecorating<ISlotsMachineApi, SlotsMachineApi>()
			         .InstancePerMatchingLifetimeScope("Slot");
			// Registered for decorating so that the SlotServiceApiDecorator registration below can
			// wrap it; the two registrations work as a pair.
			container.RegisterForDecorating<ISlotServiceApi, SlotServiceApi>()
			         .InstancePerMatchingLifetimeScope("Slot");
			container.RegisterDecorator<ISlotServiceApi, SlotServiceApiDecorator>();
			container.Register<ISlotRetrySettings, SlotRetrySettings>()
			         .InstancePerMatchingLifetimeScope("Slot");
			container.Register<IProgressiveJackpotApi, ProgressiveJackpotApi>()
			         .InstancePerMatchingLifetimeScope("Slot");
			container.Register<IWheelsServiceApi, WheelsServiceApi>().InstancePerMatchingLifetimeScope("Slot");

			container.Register<MachineEventsAggregator>().InstancePerMatchingLifetimeScope("Slot");

			// One SlotErrorProcessor per "Slot" scope serves as both error handler and error
			// reporter, so both interfaces resolve to the same object within a scope.
			container.Register<SlotErrorProcessor>().As<ISlotErrorHandler>().As<ISlotErrorReporter>()
			         .InstancePerMatchingLifetimeScope("Slot");

			container.Register<SequenceIntervalActionBuilder>().As<ISequenceIntervalActionBuilder>()
			         .InstancePerMatchingLifetimeScope("Slot");

			container.Register<IInviteBlockingRoomRepository, InviteBlockingRoomRepository>().InstancePerMatchingLifetimeScope("Slot");
			// Wraps ISocialNetworkFriendsCommunicationService with
			// BsnRoomFriendsCommunicationServiceDecorator when it is resolved from this container.
			container.RegisterDecorator<ISocialNetworkFriendsCommunicationService, BsnRoomFriendsCommunicationServiceDecorator>();
		}

		private static void RegisterSceneFactory(ContainerBuilder container)
		{
			container.Register<ISlotViewsFactory, SlotViewsFactory>();
			// ExternallyOwned keeps the container from disposing the factory. Whoever resolves it
			// must call Dispose, which in turn disposes the template views it created.
			container.Register<IAnticipatorViewFactory, AnticipatorViewFactory>().ExternallyOwned();
		}

		private static void RegisterLayout(ContainerBuilder container)
		{
			// The predicate resolves IDeviceInfo when the wrapper is requested and tests for the
			// Desktop screen layout to choose between the hoverable and clickable tooltip
			// wrappers.
			container
					.RegisterBasedOnCondition<ISlotSceneNodesWrapper, HoverableTooltipsWrapper,
							ClickableTooltipsWrapper>(c => c.Resolve<IDeviceInfo>().ScreenLayoutType ==
														   ScreenLayoutType.Desktop).InstancePerMatchingLifetimeScope
						("Slot");

			// Chooses the layout factory with the same Desktop test as the tooltip wrapper above,
			// so the wrapper and the layout factory follow one device decision.
			container.RegisterBasedOnCondition<ISlotLayoutFactory, DesktopSlotLayoutFactory, MobileSlotLayoutFactory>
				         (c => c.Resolve<IDeviceInfo>().ScreenLayoutType == ScreenLayoutType.Desktop).
			         InstancePerMatchingLifetimeScope("Slot");

			container.RegisterContentView<DesktopSlotLayoutView>();
			container.RegisterContentView<MobileSlotLayoutView>();

			// TextUpdateProcessor is shared per "Slot" scope as both event producer and
			// dispatcher, so both interfaces reach one object.
			container.Register<ISlotDynamicNodeEventProducer, TextUpdateProcessor>()
			         .As<ISlotDynamicNodeEventDispatcher>().InstancePerMatchingLifetimeScope("Slot");
			// This is a second ISlotSceneNodesWrapper registration, beside the conditional tooltip
			// wrapper registered above under the same interface.
			container.Register<ISlotSceneNodesWrapper, DynamicNodeWrapper>()
			         .InstancePerMatchingLifetimeScope("Slot");
		}

		private static void RegisterDataProviders(ContainerBuilder container)
		{
			container.Register<ISlotFactory, SlotFactory>().InstancePerMatchingLifetimeScope("Slot");
			// One FlowProcessorsProvider per scope acts as both provider and registrator, so code
			// that registers processors and code that reads them share one instance.
			container.Register<FlowProcessorsProvider>().As<IFlowProcessorsProvider>()
			         .As<IFlowProcessorsRegistrator>().InstancePerMatchingLifetimeScope("Slot");
			container.Register<IWinMeterAggregator, WinMeterAggregator>().InstancePerMatchingLifetimeScope("Slot");
			container.Register<ISpinWinsCollector, SpinWinsCollector>().InstancePerMatchingLifetimeScope("Slot");
			container.Register<ISpinWinsRepository, SpinWinsRepository>().InstancePerMatchingLifetimeScope("Slot");
			container.Register<IMachineSoundModel, MachineSoundModel>().InstancePerMatchingLifetimeScope("Slot");
			container.Register<IBigWinWheelsSoundModel, BigWinWheelsSoundModel>()
			         .InstancePerMatchingLifetimeScope("Slot");
			container.Register<ISlotDataModelsHolder, SlotDataModelsHolder>().InstancePerMatchingLifetimeScope("Slot");
			container.Register<ISlotStateProvider, SlotStateProvider>().InstancePerMatchingLifetimeScope("Slot");
			// SlotUserSession is also exposed as ISlotInfoProvider, and both share the scope's
			// single session object.
			container.Register<ISlotUserSession, SlotUserSession>().As<ISlotInfoProvider>()
			         .InstancePerMatchingLifetimeScope("Slot");
			container.Register<ISlotFeaturesProvider, SlotFeaturesProvider>().InstancePerMatchingLifetimeScope("Slot");
			container.Register<IPaylineCellsFactory, PaylineCellsFactory>().InstancePerMatchingLifetimeScope("Slot");
			container.Register<ISlotScenesProvider, SlotScenesProvider>().InstancePerMatchingLifetimeScope("Slot");
			container.Register<ISymbolsProvider, SymbolsProvider>().InstancePerMatchingLifetimeScope("Slot");

			container.Register<ISpinManager, SpinManager>().InstancePerMatchingLifetimeScope("Slot");
			container.Register<ISpinWarningsHandler, SpinWarningsHandler>().InstancePerMatchingLifetimeScope("Slot");
			container.Register<IAnticipatorPresenterFactory, AnticipatorPresenterFactory>()
			         .InstancePerMatchingLifetimeScope("Slot");
			container.Register<IFramedCollectionItemViewFactory, FramedCollectionItemViewFactory>()
			         .InstancePerMatchingLifetimeScope("Slot");
			// The two achievement badge providers have no lifetime call and use the container's
			// default lifetime.
			container.Register<ICompletedAchievementBadgesProvider, SlotsCompletedAchievementBadgesProvider>();
			container.Register<IAchievementBadgeProvider, SlotsAchievementBadgeProvider>();
		}

		private static void RegisterControllers(ContainerBuilder container)
		{
			container.RegisterController<SlotChatController>();
			container.RegisterController<SlotCityController>();
			container.RegisterController<SlotPreloaderController>();
			container.RegisterController<SlotMachineController>();

			container.RegisterController<BigWinWheelsController>();
			container.RegisterController<BigWinWheelController>();
			container.RegisterController<BigWinWheelsFinishController>();
			container.RegisterController<BigWinWheelsRespinController>();
			container.RegisterController<BigWinWheelsPurchaseController>();
			container.RegisterController<BigWinWheelsSpinController>();
			container.RegisterController<BigWinWheelsRewardsController>();
		}

		private static void RegisterStateMachine(ContainerBuilder container)
		{
			// ReelsFlowGraphBuilder is one per-scope object behind both IReelsFlowBuilder and
			// IReelsFlowRegistrator, so registering flows and building them go through the same
			// instance.
			container.Register<ReelsFlowGraphBuilder>()
					.As<IReelsFlowBuilder>()
					.As<IReelsFlowRegistrator>()
					.InstancePerMatchingLifetimeScope("Slot");

			// SlotStateMachine also serves as ISlotStatesContainer, and the configurator serves as
			// ISlotStatesConfigurator; each pair shares one per-scope instance.
			container.Register<ISlotStateMachine, SlotStateMachine>()
					.As<ISlotStatesContainer>().InstancePerMatchingLifetimeScope("Slot");
			container.Register<ISlotStateMachineConfigurator, SlotStateMachineConfigurator>()
			         .As<ISlotStatesConfigurator>().InstancePerMatchingLifetimeScope("Slot");
			container.Register<ISlotStatesProvider, SlotStatesProvider>().InstancePerMatchingLifetimeScope("Slot");
		}

		private static void RegisterTutorial(ContainerBuilder container)
		{
			container.RegisterController<SlotTutorialController>();
			container.Register<SlotTutorialStepsFactory>().InstancePerMatchingLifetimeScope("Slot");
		}
	}
}

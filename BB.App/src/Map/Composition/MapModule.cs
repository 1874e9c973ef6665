/*
 * Registers the map feature with the IoC container: controllers, views, loaders, animations,
 * unlock-animation processors and reward pre-dispatch processors. Services registered with the
 * "Authenticated" matching lifetime scope share one instance within that scope. Registrations
 * marked ExternallyOwned are not disposed by the container. Two initial position providers are
 * keyed by map type, and the initial loader receives the bingo one. The unlock animation processor
 * provider is chosen at resolve time from the collection items progression settings.
 */
using BB.App.Map;
using BB.App.Map.Animations;
using BB.App.Map.Assets;
using BB.App.Map.Bingo;
using BB.App.Map.Events;
using BB.App.Map.FlowBuilder;
using BB.App.Map.Processors;
using BB.App.Map.Processors.Animation;
using BB.App.Map.Processors.Providers;
using BB.App.Map.Sections;
using BB.App.Map.Slots;
using BB.App.Map.Views;
using BB.Features.Composition.Infra;
using BB.Features.InGameNotifications;
using BB.Features.Rewards;
using BB.Flows.Units;
using Ioc;

namespace BB.App.Map.Composition
{
	public class MapModule : ICompositionModule
	{
		/// <summary>
		/// The key that separates the lobby's own notifications manager registration from any other
		/// IInGameNotificationsManager registration.
		/// </summary>
		private const string LobbyNotificationsManager = "LobbyNotificationsManager";

		public void Load(ContainerBuilder container)
		{
			container.RegisterController<MapPanelController>();
			container.RegisterController<MapSectionsController>();
			container.RegisterController<MapLobbyFlowController>();
			
			container.Register<IMapAssetsLoader, MapAssetsLoader>();
			
			// ExternallyOwned: the container does not dispose these instances, so whoever resolves
			// them must.
			container.Register<MapSectionViewHolder>()
				.ExternallyOwned();

			// Both providers implement the same interface, so a consumer picks one by its key.
			container.Register<IMapInitialPositionProvider, BingoMapInitialPositionProvider>()
				.InstancePerMatchingLifetimeScope("Authenticated")
				.Keyed("BingoMap");

			container.Register<IMapInitialPositionProvider, SlotsMapInitialPositionProvider>()
				.InstancePerMatchingLifetimeScope("Authenticated")
				.Keyed("SlotMap");
			
			container.Register<BingoMapSectionEnumerator>()
				.InstancePerMatchingLifetimeScope("Authenticated");

			container.Register<SlotsMapSectionEnumerator>()
				.InstancePerMatchingLifetimeScope("Authenticated");
			
			// The initial loader always receives the "BingoMap" keyed provider, never the
			// "SlotMap" one.
			container.Register<IMapInitialLoader, MapInitialLoader>()
				.WithParameter(new ResolvedParameter(typeof(IMapInitialPositionProvider), "BingoMap"));

			container.Register<IMapSettings, MapSettings>()
				.SingleInstance();

			container.Register<MapEventAggregator>()
				.SingleInstance();

			container.Register<IMapCitiesProgressAnimator, MapCitiesProgressAnimator>();
			
			container.Register<CityUnlockLobbyAnimation>()
				.ExternallyOwned();
			
			container.Register<CollectionItemsProgressionCityUnlockLobbyAnimation>()
				.ExternallyOwned();
			
			container.Register<CollectionItemsProgressionCityCompleteAnimation>()
				.ExternallyOwned();
			
			container.Register<StarsProgressLobbyAnimation>()
				.ExternallyOwned();
			
			container.Register<MapMilestoneUnlockAnimation>()
				.ExternallyOwned();

			container.RegisterContentView<IKeyView, KeyView>();
			
			container.Register<ILabelProcessorDataProvider, LabelProcessorDataProvider>();
			
			// The condition is evaluated with the container. When the settings report Enabled, the
			// collection items progression provider is used; otherwise the plain one.
			container.RegisterBasedOnCondition<IUnlockAnimationProcessorProvider, 
				CollectionItemsProgressionUnlockAnimationProcessorProvider, 
				UnlockAnimationProcessorProvider>(c => c.Resolve<BB.Features.CollectionItemsProgression.ICollectionItemsProgressionSettings>().Enabled);
			
			container.Register<StarsAnimationProcessor>();
			container.Register<CityWithStarsUnlockAnimationProcessor>();
			container.Register<CollectionItemsProgressionCityUnlockAnimationProcessor>();
			container.Register<CollectionItemsProgressionCityProgressAnimationProcessor>();
			
			// The label data extractor, data collector, label locker and locked labels manager
			// each get one instance per "Authenticated" scope. This is how the animator and the
			// other code that lock labels and collect data see the same state.
			container.Register<IUnlockAnimationLabelDataExtractor, UnlockAnimationLabelDataExtractor>()
				.InstancePerMatchingLifetimeScope("Authenticated");

			container.Register<IUnlockAnimationDataCollector, UnlockAnimationDataCollector>()
				.InstancePerMatchingLifetimeScope("Authenticated");

			container.Register<IMapLabelLocker, MapLabelLocker>()
				.InstancePerMatchingLifetimeScope("Authenticated");

			container.Register<ILockedLabelsManager, LockedLabelsManager>()
				.InstancePerMatchingLifetimeScope("Authenticated");

			// Two implementations are registered under the same IRewardPreDispatchProcessor
			// interface.
			container.Register<IRewardPreDispatchProcessor, StarsProgressRewardPreDispatchProcessor>();
			
			container.Register<IRewardPreDispatchProcessor, MapMilestoneProgressRewardPreDispatchProcessor>();
			
			container.RegisterContentView<IMapMilestoneParticleView, MapMilestoneParticleView>();

			// Keyed so that only consumers asking for this key get this manager, and
			// ExternallyOwned so that the container leaves its disposal to them.
			container.Register<IInGameNotificationsManager, InGameNotificationsManager>()
				.Keyed(LobbyNotificationsManager)
				.ExternallyOwned();
			// The lobby's banners take that manager (and dispose it with the lobby), not the player's shared one.
			container.RegisterController<LobbyNotificationsController>()
				.WithResolveNamedParameter(typeof(IInGameNotificationsManager), LobbyNotificationsManager);
			
			container.RegisterForDecorating<IMapScrollSettings, DefaultMapScrollSettings>();
			
			container.RegisterForDecorating<IMapTabSettings, DefaultMapTabSettings>();
			
			container.Register<ILifecycleUnitInvokeCommand, LifecycleUnitInvokeCommand>();
			
			// One flow builder per "Authenticated" scope.
			container.Register<IMapLobbyFlowBuilder, MapLobbyFlowBuilder>()
				.InstancePerMatchingLifetimeScope("Authenticated");
		}
	}
}

/*
 * Registers the Merge room module's services with the container in two stages. Load registers only
 * the bootstrapper, the shared info provider and the data converter. LoadAtBootstrap is handed to
 * the bootstrapper as a module source, so its registrations run only when that bootstrapper
 * invokes it rather than during Load. That deferred set covers the module controller and its
 * factory, the path resolver, communication, sound, round cards, stats and preview cards. Two
 * factories join priority sets under string keys that MergeModuleController also uses for its own
 * priority items, so those keys must stay identical.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Extentions;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Merge.Card;
using BB.Bingo.RoomModules.Merge.Card.Views;
using BB.Bingo.RoomModules.Merge.Common;
using BB.Bingo.RoomModules.Merge.Common.Communication.Services;
using BB.Bingo.RoomModules.Merge.PreviewCards;
using BB.Bingo.RoomModules.Merge.PreviewCards.Views;
using BB.Bingo.RoomModules.Merge.Stats;
using BB.Device;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.Merge
{
	internal class MergeModule : ICompositionModule
    {
	    /// <summary>
	    /// Read only in LoadAtBootstrap, where it decides whether the preview-card types are
	    /// registered at all.
	    /// </summary>
	    private readonly IDeviceInfo _deviceInfo;

	    public MergeModule(
		    IDeviceInfo deviceInfo)
	    {
		    _deviceInfo = deviceInfo;
	    }
	    
	    public void Load(ContainerBuilder builder)
        {
	        // The ICompositionModule parameter wraps LoadAtBootstrap; this is the only route by
	        // which the deferred registrations reach the bootstrapper.
	        builder.Register<IModuleBootstrapper, ModuleBootstrapper<IMergeInfoProvider>>()
		        .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

	        // One provider per "Bingo" scope, exposed both as IMergeInfoProvider and as
	        // IModuleCollector; MergeModuleController later stores the loaded config on this
	        // shared instance.
	        builder.Register<IMergeInfoProvider, MergeInfoProvider>()
		        .As<IModuleCollector>()
		        .InstancePerMatchingLifetimeScope("Bingo");
	        
	        builder.Register<IMergeDataConverter, MergeDataConverter>();
        }

        private void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.RegisterController<MergeModuleController>();
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<MergeModuleController, IMergeInfoProvider>>();

            builder.Register<IMergeViewsFactory, MergeViewsFactory>();
			
			// A single resolver per "Bingo" scope answers both the Merge-specific path lookups and
			// the dauber path lookups.
			builder.Register<MergePathResolver>()
				.As<IMergePathResolver>()
				.As<IModDauberPathResolver>()
				.InstancePerMatchingLifetimeScope("Bingo");

			//communication
			builder.Register<IMergeCommunicationService, MergeCommunicationService>()
				.InstancePerMatchingLifetimeScope("Bingo");

			//sound
			builder.Register<IMergeSoundPlayer, MergeSoundPlayer>()
				.InstancePerMatchingLifetimeScope("Bingo");
			
			//round cards
			builder.RegisterController<MergeRoundCardsController>();
			// The layout view parameter is resolved by the name "BingoRoomLayout" rather than by
			// type alone.
			builder.RegisterController<MergeCardController>()
				.WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
			// Joins the "BingoCardViewFactory" set at Merge priority; MergeModuleController
			// registers a priority item under the same key and level in OnInitialize.
			builder.RegisterByPriority<IBingoCardViewsFactory, MergeCardViewFactory, BingoCardViewFactoryPriority>
				(
					"BingoCardViewFactory",
					BingoCardViewFactoryPriority.Merge);

			// Views are externally owned, so the container leaves their disposal to the code that
			// holds them.
			builder.Register<IMergeCardView, MergeCardView>()
				.ExternallyOwned();
			builder.Register<IMergeItemView, MergeItemView>()
				.ExternallyOwned();
			
			builder.Register<IMergeCardPanelComponent, MergeCardPanelComponent>();

			builder.Register<IMergeCardPanelItemComponent, MergeCardPanelItemComponent>();
			
			builder.Register<IDaubStrategy, MergeDaubStrategy>();
			
			builder.Register<IMergeAnimator, MergeAnimator>();

			builder.Register<IMergeFlyItemView, MergeFlyItemView>()
				.ExternallyOwned();
			
			//stats
			builder.RegisterController<MergeStatsPatternsController>()
				.WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
			
			//preview cards
			if (_deviceInfo.IsMobileLayout())
			{
				// Preview-card types are registered only for the mobile layout; on other layouts
				// none of these three registrations exist.
				builder.RegisterByPriority<IPreviewCardControllerFactory, PreviewCardControllerFactory<MergePreviewCardsController>, PreviewCardControllerFactoryPriority>
					(
						"PreviewCardControllerFactory",
						PreviewCardControllerFactoryPriority.Merge);

				builder.RegisterController<MergePreviewCardsController>()
					.WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
				builder.Register<IMergePreviewCardView, MergePreviewCardView>()
					.ExternallyOwned();
			}
		}
	}
}

/*
 * Wires the obstacle trail room module into the dependency container in two stages. Load registers
 * only a few types up front: a bootstrapper keyed on the info provider, the provider itself, and
 * the data converter. LoadAtBootstrap is not run here. It is wrapped in a ModuleSource and handed
 * to the bootstrapper as its ICompositionModule argument, and it carries the bulk of the
 * registrations: controllers, animator, views factory, path resolver, and the pre-round,
 * mini-game, feature bar, round summary, communication and sound types. Most view types are marked
 * externally owned, so the container does not dispose them.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.ObstacleTrail.Common;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Communication.Service;
using BB.Bingo.RoomModules.ObstacleTrail.MiniGame;
using BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views;
using BB.Bingo.RoomModules.ObstacleTrail.PreRoundMode;
using BB.Bingo.RoomModules.ObstacleTrail.PreRoundMode.Views;
using BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress;
using BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views;
using BB.Bingo.RoomModules.ObstacleTrail.RoundFeatureBar;
using BB.Bingo.RoomModules.ObstacleTrail.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.ObstacleTrail.RoundSummary;
using BB.Bingo.RoomModules.ObstacleTrail.RoundSummary.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.ObstacleTrail
{
	/// <summary>
	/// Composition entry point whose Load adds the module's types to a ContainerBuilder.
	/// </summary>
	public class ObstacleTrailModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			// The TypedParameter fills the bootstrapper's ICompositionModule constructor argument
			// with a ModuleSource built from LoadAtBootstrap. That ties the deferred registrations
			// to this bootstrapper instead of applying them at once.
			builder.Register<IModuleBootstrapper, ModuleBootstrapper<IObstacleTrailInfoProvider>>()
				.WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

			// One registration serves both IObstacleTrailInfoProvider and IModuleCollector. Within
			// a lifetime scope tagged "Bingo", both interfaces resolve to the same shared
			// instance.
			builder.Register<IObstacleTrailInfoProvider, ObstacleTrailInfoProvider>()
				.As<IModuleCollector>()
				.InstancePerMatchingLifetimeScope("Bingo");

			builder.Register<IObstacleTrailDataConverter, ObstacleTrailDataConverter>();
		}

		/// <summary>
		/// Takes a ContainerBuilder supplied by whoever invokes the ModuleSource, so its
		/// registrations land in that builder rather than the one passed to Load.
		/// </summary>
		private static void LoadAtBootstrap(ContainerBuilder builder)
		{
			// The layout view constructor argument is resolved from the registration named
			// "BingoRoomLayout" rather than by type alone. The pre-round mode and feature bar
			// controllers use the same binding below.
			builder.RegisterController<ObstacleTrailModuleController>()
				.WithResolveNamedParameter(typeof(BB.Bingo.Room.Common.Layout.IBingoRoomLayoutView), "BingoRoomLayout");
			// The controller factory is generic over the controller and the same info provider
			// type the bootstrapper is keyed on.
			builder.Register<IModuleControllerFactory, ModuleControllerFactory<ObstacleTrailModuleController, IObstacleTrailInfoProvider>>();
			builder.Register<IObstacleTrailAnimator, ObstacleTrailAnimator>();
			builder.Register<IObstacleTrailViewsFactory, ObstacleTrailViewsFactory>();

			// Shared per "Bingo" scope, so every consumer resolved within one such scope works
			// with a single path resolver instance.
			builder.Register<ObstacleTrailPathResolver>()
				.As<IObstacleTrailPathResolver>()
				.InstancePerMatchingLifetimeScope("Bingo")
				;

			//PRE ROUND
			builder.RegisterController<ObstacleTrailPreRoundProgressController>();
			// Externally owned means the container will not dispose these view instances; their
			// lifetime stays with the code that resolves them.
			builder.Register<IObstacleTrailPreRoundMaximizedProgressWidgetView, ObstacleTrailPreRoundMaximizedProgressWidgetView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailPreRoundMaximizedObstacleView, ObstacleTrailPreRoundMaximizedObstacleView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailPreRoundMaximizedTrailElementView, ObstacleTrailPreRoundMaximizedTrailElementView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailPreRoundMaximizedCharacterView, ObstacleTrailPreRoundMaximizedCharacterView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailPreRoundMinimizedProgressWidgetView, ObstacleTrailPreRoundMinimizedProgressWidgetView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailPreRoundProgressMinimizedToolView, ObstacleTrailPreRoundProgressMinimizedToolView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailPreRoundProgressMinimizedCharacterView, ObstacleTrailPreRoundProgressMinimizedCharacterView>()
				.ExternallyOwned()
				;

			builder.RegisterController<ObstacleTrailPreRoundModeController>()
				.WithResolveNamedParameter(typeof(BB.Bingo.Room.Common.Layout.IBingoRoomLayoutView), "BingoRoomLayout");
			builder.Register<IObstacleTrailPreRoundChangeModeAnimationView, ObstacleTrailPreRoundChangeModeAnimationView>()
				.ExternallyOwned()
				;

			//MINIGAME
			builder.Register<IRoundMiniGameFactory, ObstacleTrailMiniGameFactory>();
			// Registered by its concrete class with no interface, so it can only be resolved by
			// that type. Like the views, it is externally owned.
			builder.Register<ObstacleTrailMiniGame>()
				.ExternallyOwned()
				;
			builder.RegisterController<ObstacleTrailMiniGameController>();

			builder.Register<IObstacleTrailCharacterView, ObstacleTrailCharacterView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailMapPartView, ObstacleTrailMapPartView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailMiniGameView, ObstacleTrailMiniGameView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailObstacleView, ObstacleTrailObstacleView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailTierContentView, ObstacleTrailTierContentView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailMapPartWithObstacleView, ObstacleTrailMapPartWithObstacleView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailTutorialPopupView, ObstacleTrailTutorialPopupView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailUnlockTierView, ObstacleTrailUnlockTierView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailInventoryView, ObstacleTrailInventoryView>()
				.ExternallyOwned()
				;
			// Unlike the surrounding view registrations, this one has no ExternallyOwned call, so
			// the container's default ownership applies to it.
			builder.Register<IObstacleTrailInventoryToolComponent, ObstacleTrailInventoryToolComponent>();
			builder.Register<IObstacleTrailToolView, ObstacleTrailToolView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailFlyToolView, ObstacleTrailFlyToolView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailObstacleRewardView, ObstacleTrailObstacleRewardView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailRewardView, ObstacleTrailRewardView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailMinigameWinTransitionPopup, ObstacleTrailMinigameWinTransitionPopup>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailBackgroundView, ObstacleTrailBackgroundView>()
				.ExternallyOwned()
				;

			//ROUND FEATURE BAR
			builder.RegisterController<ObstacleTrailRoundFeatureBarController>()
				.WithResolveNamedParameter(typeof(BB.Bingo.Room.Common.Layout.IBingoRoomLayoutView), "BingoRoomLayout");
			builder.Register<IObstacleTrailBingoAnimationView, ObstacleTrailBingoAnimationView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailRoundFeatureBarView, ObstacleTrailRoundFeatureBarView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailRoundFeatureBarItemView, ObstacleTrailRoundFeatureBarItemView>()
				.ExternallyOwned()
				;
			
			builder.Register<IObstacleTrailProgressBarObstacleView, ObstacleTrailProgressBarObstacleView>()
				.ExternallyOwned()
				;

			//ROUND SUMMARY
			builder.Register<IRoundSummaryStatesSetFactory, ObstacleTrailStatesFactory>();
			// These four round summary states are registered by concrete type, which lets each be
			// resolved directly by its class name.
			builder.Register<ObstacleTrailCollectedToolsState>();
			builder.Register<ObstacleTrailObstacleRewardsState>();
			builder.Register<ObstacleTrailLevelRewardsState>();
			builder.Register<ObstacleTrailRewardsDispatcherState>();

			// The round summary views follow the same external ownership rule as the other views.
			builder.Register<IObstacleTrailCollectedToolsView, ObstacleTrailCollectedToolsView>()
				.ExternallyOwned()
				;
			builder.Register<IObstacleTrailLevelRewardsView, ObstacleTrailLevelRewardsView>()
				.ExternallyOwned()
				;
			// Last view registration; the communication service and sound player that follow are
			// the only remaining types, and the sound player is shared per "Bingo" scope like the
			// path resolver.
			builder.Register<IObstacleTrailObstacleRewardsView, ObstacleTrailObstacleRewardsView>()
				.ExternallyOwned()
				;

			//COMMUNICATION SERVICE
			builder.Register<IObstacleTrailCommunicationService, ObstacleTrailCommunicationService>();

			//SOUND
			builder.Register<IObstacleTrailSoundPlayer, ObstacleTrailSoundPlayer>()
				.InstancePerMatchingLifetimeScope("Bingo");
		}
	}
}

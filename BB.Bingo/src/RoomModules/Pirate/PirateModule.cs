/*
 * Wires the Pirate feature into the container. Load registers a module bootstrapper that carries
 * LoadAtBootstrap as its own composition module, so the second batch of registrations travels with
 * it. Several Pirate types are registered under shared interfaces, such as IRoundMiniGameFactory,
 * IPowerUpControllerFactory and IRoundSummaryStatesSetFactory. A few services are kept per "Bingo"
 * lifetime scope, while most views are left for their users to dispose.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Factories;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Pirate.Common;
using BB.Bingo.RoomModules.Pirate.Common.Communication.Services;
using BB.Bingo.RoomModules.Pirate.FeatureBar;
using BB.Bingo.RoomModules.Pirate.FeatureBar.Views;
using BB.Bingo.RoomModules.Pirate.MiniGame;
using BB.Bingo.RoomModules.Pirate.MiniGame.Views;
using BB.Bingo.RoomModules.Pirate.Powerup;
using BB.Bingo.RoomModules.Pirate.Powerup.Views;
using BB.Bingo.RoomModules.Pirate.RoundSummary;
using BB.Bingo.RoomModules.Pirate.RoundSummary.Views;
using BB.Device;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.Pirate
{
    /// <summary>
    /// Registers the Pirate feature in two stages: its info provider and data converter now, its
    /// controllers, services and views only when the module bootstraps.
    /// </summary>
    internal class PirateModule : ICompositionModule
    {
        private readonly IDeviceInfo _deviceInfo;

        public PirateModule(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public void Load(ContainerBuilder builder)
        {
            // The ModuleSource wraps LoadAtBootstrap and is given as the typed ICompositionModule
            // parameter, so the bootstrapper for IPirateInfoProvider receives the second stage of
            // registrations.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IPirateInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            // There is one info provider per matching "Bingo" lifetime scope, and it is also
            // exposed as IModuleCollector. Module data collection and the Pirate code therefore
            // share the same instance.
            builder.Register<IPirateInfoProvider, PirateInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IPirateDataConverter, PirateDataConverter>();
        }

        private void LoadAtBootstrap(ContainerBuilder builder)
        {
            // Builds the PirateModuleController for the IPirateInfoProvider; the controller itself
            // is registered on the next line.
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<PirateModuleController, IPirateInfoProvider>>();
            builder.RegisterController<PirateModuleController>();
            // The communication service and the path resolver are shared per "Bingo" scope, so
            // every barrel controller in the room subscribes to the same service.
            builder.Register<IPirateCommunicationService, PirateCommunicationService>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<PiratePathResolver>().As<IPiratePathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IPirateViewsFactory, PirateViewsFactory>();
            builder.Register<IPirateAnimator, PirateAnimator>();
            builder.Register<IPirateSoundPlayer, PirateSoundPlayer>();
            builder.Register<IPirateBarrelFlyQueue, PirateBarrelFlyQueue>();
            // The named parameter picks the IBingoRoomLayoutView registered as "BingoRoomLayout"
            // for this type's constructor. The feature bar and power-up controllers use the same
            // layout view.
            builder.Register<IPirateCardProgressAnimationContext, PirateCardProgressAnimationContext>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterController<PirateFeatureBarController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterController<PirateBarrelCardProgressController>();
            // ExternallyOwned views are not disposed by the container. Their users remove or
            // dispose them, as PirateBarrelCardProgressController does with its barrel view.
            builder.Register<IPirateBarrelCardProgressView, PirateBarrelCardProgressView>().ExternallyOwned();
            // The mini game is reached through the shared IRoundMiniGameFactory interface.
            builder.Register<IRoundMiniGameFactory, PirateMiniGameFactory>();
            builder.Register<IPirateCannonComponent, PirateCannonComponent>();
            builder.Register<IPirateCharacterComponent, PirateCharacterComponent>();
            builder.Register<IPirateItemSelectionComponent, PirateItemSelectionComponent>();
            builder.Register<IPirateMapComponent, PirateMapComponent>();
            builder.Register<IPirateMapPieceView, PirateMapPieceView>().ExternallyOwned();
            builder.Register<IPirateMiniGameView, PirateMiniGameView>().ExternallyOwned();
            builder.Register<IPirateShipComponent, PirateShipComponent>();
            builder.Register<IPirateWinComponent, PirateWinComponent>();
            builder.RegisterController<PiratePowerUpController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            // Pirate power-ups are likewise reached through the shared IPowerUpControllerFactory
            // interface.
            builder.Register<IPowerUpControllerFactory, PiratePowerUpControllerFactory>();
            builder.Register<IPiratePowerUpBarEffectView, PiratePowerUpBarEffectView>().ExternallyOwned();
            builder.Register<IPiratePowerUpCardEffectView, PiratePowerUpCardEffectView>().ExternallyOwned();
            // The three round-summary states are registered as their own concrete types, alongside
            // the states factory below.
            builder.Register<PirateMiniGameTierCompletionState>();
            builder.Register<PirateProgressState>();
            builder.Register<PirateMiniGameSmallWinState>();
            builder.Register<IRoundSummaryStatesSetFactory, PirateStatesFactory>();
            builder.Register<IPirateMiniGameSmallWinStateView, PirateMiniGameSmallWinStateView>().ExternallyOwned();
            builder.Register<IPirateMiniGameTierCompletionStateView, PirateMiniGameTierCompletionStateView>().ExternallyOwned();
            builder.Register<IPirateProgressStateView, PirateProgressStateView>().ExternallyOwned();
            builder.Register<IPirateRewardBoxView, PirateRewardBoxView>().ExternallyOwned();
            builder.Register<IPirateRewardExplosionView, PirateRewardExplosionView>().ExternallyOwned();
            builder.Register<IPirateRoundSummaryFlyRewardsComponent, PirateRoundSummaryFlyRewardsComponent>();
        }
    }
}

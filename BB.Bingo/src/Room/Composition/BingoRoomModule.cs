/*
 * Registers the bingo room's controllers, module-handling services, communication, promo, boost
 * and session types in the container builder. Registrations marked
 * InstancePerMatchingLifetimeScope("Bingo") are bound to the lifetime scope tagged "Bingo", so
 * everything resolved inside one such scope shares a single instance of them. The module pieces
 * are wired here for ModuleLifecycleController and ModuleBehaviorController to use: the collector,
 * the assets loader builder and the lifecycle controller factory.
 */
using BB.Bingo.Common.Services;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Boosts;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.Room.Common.Communication.Converters;
using BB.Bingo.Room.Common.Communication.Ixtalor;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Common.Settings;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.Room.Modules;
using BB.Bingo.Room.Modules.Common;
using BB.Controllers;
using BB.Features.Composition.Infra;
using BB.Features.IndicationConfig;
using Ioc;
using Monosyne;

namespace BB.Bingo.Room.Composition
{
    internal class BingoRoomModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.RegisterController<BingoRoomController>();
            container.RegisterController<RoomModulesController>();

            container.Register<IModulesCollector, ModulesCollector>();

            container.Register<IModuleAssetsLoaderBuilder, ModuleAssetsLoaderBuilder>();

            container.Register<IModuleLifecycleControllerFactory, ModuleLifecycleControllerFactory>();

            container.RegisterController<ModuleLifecycleController>();

            container.RegisterController<ModuleBehaviorController>();
            
            container.Register<BingoEventAggregator>()
                .InstancePerMatchingLifetimeScope("Bingo");

            container.Register<IBingoRoomFlowBuilder, BingoRoomFlowBuilder>()
                .InstancePerMatchingLifetimeScope("Bingo");

            container.Register<IBingoRoomSettings, BingoRoomSettings>();

            // The sound player's IBingoRoomLayoutView dependency is resolved by the name
            // "BingoRoomLayout" instead of by type alone.
            container.Register<IBingoRoomSoundsPlayer, BingoRoomSoundsPlayer>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout")
                .InstancePerMatchingLifetimeScope("Bingo");

            container.Register<IBingoRoomCommunicationService, BingoRoomCommunicationService>()
                .InstancePerMatchingLifetimeScope("Bingo");
            container.Register<IBingoRoomApi, BingoRoomApi>();

            // A single IndicationConfigProvider serves both as the config provider and as the
            // collector, so within one Bingo scope whatever is collected through one interface is
            // seen through the other.
            container.Register<IndicationConfigProvider>()
                .As<IIndicationConfigProvider>()
                .As<IIndicationConfigCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            container.Register<IBingoRoomNetworkConnector, IxtalorBingoRoomNetworkConnector>();
            container.Register<IBingoRoomDataConverter, BingoRoomDataConverter>();
            
            // Each of these three services receives the IFramePulse registered under the name
            // "FramePulse".
            container.Register<IBingoRoomPromosService, BingoRoomPromosService>()
                .WithParameter(new ResolvedParameter(typeof(IFramePulse), "FramePulse"))
                .InstancePerMatchingLifetimeScope("Bingo");

            // Marked externally owned, so the container does not dispose these instances and their
            // users must do it.
            container.Register<IPromosManager, PromosManager>()
                .WithParameter(new ResolvedParameter(typeof(IFramePulse), "FramePulse"))
                .ExternallyOwned();

            container.Register<IBingoRoomBoostHolder, BingoRoomBoostHolder>()
                .WithParameter(new ResolvedParameter(typeof(IFramePulse), "FramePulse"))
                .ExternallyOwned();

            container.Register<BingoSession>();
        }
    }
}

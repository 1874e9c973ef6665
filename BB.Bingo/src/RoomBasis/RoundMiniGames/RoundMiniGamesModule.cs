/*
 * Registers the round mini-games module with the container: a controller factory that pairs the
 * module controller with its info provider, the controller itself, the info provider, the provider
 * of mini-games, and the two lifecycle units the controller uses to run and show mini-games at the
 * end of a round.
 */
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomBasis.RoundMiniGames
{
    internal class RoundMiniGamesModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The factory ties RoundMiniGamesModuleController to RoundMiniGamesInfoProvider, so
            // the module's controller is built against this info provider.
            builder
                .Register<IModuleControllerFactory, ModuleControllerFactory<RoundMiniGamesModuleController, RoundMiniGamesInfoProvider>>();

            builder.RegisterController<RoundMiniGamesModuleController>();

            // The info provider is exposed both as itself and as an IModuleCollector. It is shared
            // once per lifetime scope tagged "Bingo", so the collector that receives module data
            // and the code that reads it use the same instance.
            builder
                .Register<RoundMiniGamesInfoProvider>()
                .AsSelf()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder
                .Register<IRoundMiniGamesProvider, RoundMiniGamesProvider>();

            builder
                .Register<IRoundMiniGamesSequenceLifecycleUnit, RoundMiniGamesSequenceLifecycleUnit>();

            // The show unit's IBingoRoomLayoutView is resolved by the key "BingoRoomLayout" rather
            // than by its default registration.
            builder
                .Register<IShowRoundMiniGameLifecycleUnit, ShowRoundMiniGameLifecycleUnit>()
                .WithResolveNamedParameter<IResolveRegistrationInfo>(
                    paramType: typeof(BB.Bingo.Room.Common.Layout.IBingoRoomLayoutView),
                    componentKey: "BingoRoomLayout");
        }
    }
}

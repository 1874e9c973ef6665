/*
 * Registers the round-metrics feature in two stages. Load registers a bootstrapper for the info
 * provider, handing it LoadAtBootstrap wrapped as a module source. It also registers the provider
 * itself, as a module collector too, once per matching Bingo lifetime scope. LoadAtBootstrap
 * registers the module controller and the factory that builds it for the provider.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Modules.Common;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.PlayerTournament.RoundMetrics
{
    public class PlayerTournamentRoundMetricsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IPlayerTournamentRoundMetricsInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            builder.Register<IPlayerTournamentRoundMetricsInfoProvider, PlayerTournamentRoundMetricsInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.RegisterController<PlayerTournamentRoundMetricsModuleController>();

            builder.Register<IModuleControllerFactory,
                    ModuleControllerFactory<PlayerTournamentRoundMetricsModuleController, IPlayerTournamentRoundMetricsInfoProvider>>();
        }
    }
}

/*
 * Registers the daily tournament module in two stages. At composition time it registers a
 * bootstrapper wrapped around the info provider, and the provider itself as a collector.
 * LoadAtBootstrap, handed to the bootstrapper as a ModuleSource, registers the controller factory
 * and both controllers later.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.DailyTournaments.Common;
using BB.Bingo.RoomModules.DailyTournaments.RoundSummary;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.DailyTournaments
{
	internal class DailyTournamentsModule : ICompositionModule
	{
        public void Load(ContainerBuilder builder)
        {
			builder.Register<IModuleBootstrapper, ModuleBootstrapper<DailyTournamentsInfoProvider>>()
				.WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
			// Exactly one provider exists per lifetime scope tagged "Bingo", and it is exposed
			// both as itself and as an IModuleCollector.
			builder.Register<DailyTournamentsInfoProvider>()
				.AsSelf()
				.As<IModuleCollector>()
				.InstancePerMatchingLifetimeScope("Bingo");
		}

		private static void LoadAtBootstrap(ContainerBuilder builder)
		{
			builder.Register<IModuleControllerFactory, ModuleControllerFactory<DailyTournamentsModuleController, DailyTournamentsInfoProvider>>();
			builder.RegisterController<DailyTournamentsModuleController>();
			// Its IBingoRoomLayoutView dependency is resolved by the name "BingoRoomLayout", not
			// by type alone.
			builder.RegisterController<DailyTournamentSummaryController>()
				.WithResolveNamedParameter(typeof(Room.Common.Layout.IBingoRoomLayoutView), "BingoRoomLayout");
		}
    }
}

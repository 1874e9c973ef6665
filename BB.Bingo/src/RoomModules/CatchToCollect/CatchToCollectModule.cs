/*
 * Registers the catch-to-collect room module in two stages. Load adds only a bootstrapper and the
 * info provider, which is shared per "Bingo" lifetime scope. The controller, path resolver,
 * round-summary states, service API, animator factory, daub strategy and state are registered
 * later, when that bootstrapper runs LoadAtBootstrap.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.RoomModules.CatchToCollect.Common;
using BB.Bingo.RoomModules.CatchToCollect.Common.Communication;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.CatchToCollect.Round;
using BB.Features.Composition.Infra;
using Ioc;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.CatchToCollect.RoundSummary;

namespace BB.Bingo.RoomModules.CatchToCollect
{
	internal class CatchToCollectModule : ICompositionModule
	{
		public void Load(Ioc.ContainerBuilder builder)
		{
			builder.Register<IModuleBootstrapper, ModuleBootstrapper<ICatchToCollectModuleInfoProvider>>()
				.WithParameter(new Ioc.TypedParameter(typeof(ICompositionModule),
					new ModuleSource(LoadAtBootstrap)));
			builder.Register<ICatchToCollectModuleInfoProvider, CatchToCollectModuleInfoProvider>()
				.As<IModuleCollector>()
				.InstancePerMatchingLifetimeScope("Bingo");
		}

		private static void LoadAtBootstrap(Ioc.ContainerBuilder builder)
		{
			builder.Register<IModuleControllerFactory, ModuleControllerFactory<CatchToCollectModuleController, ICatchToCollectModuleInfoProvider>>();
			// The layout parameter is bound to the named "BingoRoomLayout" registration rather
			// than to an unnamed IBingoRoomLayoutView.
			builder.RegisterController<CatchToCollectModuleController>()
				.WithResolveNamedParameter(typeof(Room.Common.Layout.IBingoRoomLayoutView), "BingoRoomLayout");
			
			// One resolver instance per "Bingo" scope answers all seven path-resolver interfaces
			// listed below.
			builder.Register<CatchToCollectModPathResolver>()
				.As<ICatchToCollectModPathResolver>()
				.As<IModIdlePathResolver>()
				.As<IModHideAnimPathResolver>()
				.As<IModShowAnimPathResolver>()
				.As<IModPickPathResolver>()
				.As<IModSummaryPathResolver>()
				.As<IModSoundPathResolver>()
				.InstancePerMatchingLifetimeScope("Bingo");

			builder.Register<IRoundSummaryStatesSetFactory, CatchToCollectStateFactory>();

			builder.Register<ICatchToCollectServiceApi, CatchToCollectServiceApi>();

			builder.Register<ICellRevokeModAnimatorFactory, CatchToCollectCellRevokeModAnimatorFactory>();

			builder.Register<IDaubStrategy, CatchToCollectDaubStrategy>();

			builder.Register<CatchToCollectState>();
		}
	}
}

/*
 * Registers the daub-to-collect module in the container: the info provider under its four
 * interfaces, and a bootstrapper that carries LoadAtBootstrap as a module source. LoadAtBootstrap
 * adds the path resolver, the round summary state factory and the state itself. The provider and
 * the resolver are each held once per "Bingo" lifetime scope.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.DaubToCollect.Common;
using BB.Bingo.RoomModules.DaubToCollect.RoundSummary;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.DaubToCollect
{
	internal class DaubToCollectModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.Register<IModuleBootstrapper, ModuleBootstrapper<IDaubToCollectInfoProvider>>()
				.WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
			builder.Register<DaubToCollectInfoProvider>()
				.As<IDaubToCollectInfoProvider>()
				.As<IModuleCollector>()
				.As<IModuleInfoProvider>()
				.InstancePerMatchingLifetimeScope("Bingo");
		}

		private static void LoadAtBootstrap(ContainerBuilder builder)
		{
			// A single resolver instance per Bingo scope is returned for all five mod path
			// resolver interfaces.
			builder.Register<DaubToCollectModPathResolver>()
				.As<IModIdlePathResolver>()
				.As<IModSoundPathResolver>()
				.As<IModPickPathResolver>()
				.As<IModShowAnimPathResolver>()
				.As<IModSummaryPathResolver>()
				.InstancePerMatchingLifetimeScope("Bingo");
			builder.Register<IRoundSummaryStatesSetFactory, DaubToCollectStateFactory>();
			builder.Register<DaubToCollectState>();
		}
	}
}

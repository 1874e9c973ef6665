/*
 * Registers the double XP module. Load adds a bootstrapper typed on DoubleXpInfoProvider and the
 * provider as a per-"Bingo"-scope collector. LoadAtBootstrap, handed over as a ModuleSource,
 * registers the popup, the sound-playing controller and its factory. No round summary state is
 * registered here.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.DoubleXp.Common;
using BB.Bingo.RoomModules.DoubleXp.PowerUp;
using BB.Bingo.RoomBasis.PowerUps.Common.Factories;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.DoubleXp
{
	internal class DoubleXpModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.Register<IModuleBootstrapper, ModuleBootstrapper<DoubleXpInfoProvider>>()
				.WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
			builder.Register<DoubleXpInfoProvider>().AsSelf().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
		}

		private static void LoadAtBootstrap(ContainerBuilder builder)
		{
			builder.RegisterContentView<IDoubleXpPopup, DoubleXpPopup>();
			builder.RegisterController<DoubleXpPopupPowerUpController>();
			builder.Register<IPowerUpControllerFactory, DoubleXpPowerUpControllerFactory>();
		}
	}
}

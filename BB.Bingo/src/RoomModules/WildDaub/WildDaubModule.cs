/*
 * Registers the wild daub feature with the Ioc container in two stages. Load registers only a
 * module bootstrapper and the WildDaubInfoProvider. LoadAtBootstrap, wrapped in a ModuleSource,
 * holds the rest: both controllers, their content views, the cell selector, the API, the power-up
 * controller factory and the daub strategy. The layout-bound controllers get the
 * IBingoRoomLayoutView registered under the name "BingoRoomLayout".
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.PowerUps.Common.Factories;
using BB.Bingo.RoomModules.WildDaub.Common;
using BB.Bingo.RoomModules.WildDaub.Common.Communication;
using BB.Bingo.RoomModules.WildDaub.PowerUp;
using BB.Bingo.RoomModules.WildDaub.PowerUp.View;
using BB.Features.Composition.Infra;
using BB.Features.PowerUps.Views;
using Ioc;

namespace BB.Bingo.RoomModules.WildDaub
{
	internal class WildDaubModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.Register<IModuleBootstrapper, ModuleBootstrapper<WildDaubInfoProvider>>()
				.WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

			// One provider per lifetime scope tagged "Bingo", exposed both as itself and as
			// IModuleCollector.
			builder.Register<WildDaubInfoProvider>().AsSelf().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
		}

		/// <summary>
		/// Passed to the bootstrapper as a ModuleSource, so these registrations are not made by
		/// Load itself.
		/// </summary>
		private static void LoadAtBootstrap(ContainerBuilder builder)
		{
			builder.RegisterController<ProgressController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
			builder.RegisterContentView<IProgressView, ProgressView>();
			builder.RegisterController<WildDaubPowerUpController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
			builder.RegisterContentView<IFadeTemplateView, FadeTemplateView>();
			builder.Register<IAutoWildDaubCellSelector, AutoWildDaubCellSelector>();
			builder.RegisterContentView<IActiveWildDaubPowerUpIconView, ActiveWildDaubPowerUpIconView>();

			builder.Register<IWildDaubApi, WildDaubApi>();
			builder.Register<IPowerUpControllerFactory, WildDaubPowerUpControllerFactory>();
			builder.Register<IDaubStrategy, WildDaubDaubStrategy>();
		}
	}
}

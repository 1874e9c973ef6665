/*
 * Registers the double payout module in two stages. Load registers a bootstrapper typed on
 * DoublePayoutInfoProvider, and the provider itself as a collector. LoadAtBootstrap holds the
 * popup, announce controller, power-up controller factory and round summary registrations, and
 * reaches the bootstrapper only through the ModuleSource that wraps it.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.DoublePayout.Common;
using BB.Bingo.RoomModules.DoublePayout.PowerUp;
using BB.Bingo.RoomModules.DoublePayout.RoundSummary;
using BB.Bingo.RoomBasis.PowerUps.AnnouncePowerUps;
using BB.Bingo.RoomBasis.PowerUps.Common.Factories;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.DoublePayout
{
	internal class DoublePayoutModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.Register<IModuleBootstrapper, ModuleBootstrapper<DoublePayoutInfoProvider>>()
				.WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
			// One instance per matching "Bingo" scope, exposed both as itself and as
			// IModuleCollector, so either resolution inside that scope yields the same object and
			// the same IsActive value.
			builder.Register<DoublePayoutInfoProvider>().AsSelf().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
		}

		private static void LoadAtBootstrap(ContainerBuilder builder)
		{
			builder.RegisterContentView<IDoublePayoutPopup, DoublePayoutPopup>();
			builder.RegisterController<PowerUpWithAnnounceController<IDoublePayoutPopup>>();
			builder.Register<IPowerUpControllerFactory, DoublePayoutPowerUpControllerFactory>();

			// DoublePayoutStateFactory takes a Func that builds DoublePayoutState from its
			// Parameters, so the state type must stay registered alongside the factory.
			builder.Register<IRoundSummaryStatesSetFactory, DoublePayoutStateFactory>();
			builder.Register<DoublePayoutState>();
			builder.RegisterContentView<IDoublePayoutStateView, DoublePayoutStateView>();
		}
	}
}

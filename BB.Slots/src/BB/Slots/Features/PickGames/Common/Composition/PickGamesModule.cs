/*
 * Registers the pick game feature with the container: shared services, every round controller, and
 * the game controllers listed in the pick games repository. Load runs the three steps in a fixed
 * order. Game controllers are registered under a key of city id and controller type, so one lookup
 * with such a key picks the controller for a given city and game. Scatter, bonus wheel and mini
 * game entries are all exposed as the same base type,
 * ControllerWithResultBase<PickGameResultBase>, which lets callers treat them alike.
 */
using BB.Controllers;
using BB.Features.Composition.Infra;
using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.Common.Info;
using BB.Slots.Features.PickGames.MiniGame.AgentBacon.Controllers;
using BB.Slots.Features.PickGames.MiniGame.CatchinLeprechauns.PickAPot.Controllers;
using BB.Slots.Features.PickGames.MiniGame.Common.Composition;
using BB.Slots.Features.PickGames.MiniGame.CollectionGame.Controllers;
using BB.Slots.Features.PickGames.MiniGame.LuckyLady.Controllers;
using BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Controllers;
using BB.Slots.Features.PickGames.MiniGame.Oz.Controllers;
using BB.Slots.Features.PickGames.MiniGame.PuppyLoveCollectionGame.Controllers;
using BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Controllers;
using BB.Slots.Features.PickGames.ScatterGame.Common.Composition;
using BB.Slots.Features.PickGames.ScatterGame.HogWild.Controllers;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Controllers;
using BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Controllers;
using BB.Slots.Features.PickGames.ScatterGame.Progressive.Controllers;
using BB.Slots.Features.PickGames.ScatterGame.Shogun.Controllers;
using BB.Slots.Features.PickGames.ScatterGame.Whodunit.Controllers;
using BB.Slots.Features.PickGames.WheelBonus.Common.Composition;
using BB.Slots.Features.PickGames.WheelBonus.Common.Controllers;
using Ioc;
using JetBrains.Annotations;

namespace BB.Slots.Features.PickGames.Common.Composition
{
	public class PickGamesModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			RegisterServices(builder);
			RegisterControllers(builder);
			RegisterPickGames(builder);
		}

		private static void RegisterServices([NotNull] ContainerBuilder builder)
		{
			// The API is scoped to lifetime scopes tagged "Slot", so code resolving it in the same
			// slot scope shares one instance.
			builder
				.Register<IPickGameApi, PickGameApi>()
				.InstancePerMatchingLifetimeScope("Slot");

			// The factory and the converters provider are single instances for the whole
			// container.
			builder
				.Register<IPickGamesFactory, PickGamesFactory>()
				.SingleInstance();

			builder
				.Register<IPickGamesConvertersProvider, PickGamesConvertersProvider>()
				.SingleInstance();
		}

		private static void RegisterControllers([NotNull] ContainerBuilder builder)
		{
			builder.RegisterController<PickGameAdapterController>();
			builder.RegisterController<PickGameRoundController>();
			builder.RegisterController<HogWildScatterRoundController>();
			builder.RegisterController<ShogunScatterRoundController>();
			builder.RegisterController<ProgressiveScatterRoundController>();
			builder.RegisterController<WheelBonusRoundController>();
			builder.RegisterController<MemoryScatterRoundController>();
			builder.RegisterController<PenguinCocktailScatterRoundController>();
			builder.RegisterController<LuckyLadyScatterRoundController>();
			builder.RegisterController<ZalnoRiaCoveScatterRoundController>();
			builder.RegisterController<WhodunitScatterRoundController>();
			builder.RegisterController<CollectionGameRoundController>();
			builder.RegisterController<MultiplierGameRoundController>();
			builder.RegisterController<OzScatterRoundController>();
			builder.RegisterController<AgentBaconScatterRoundController>();
			builder.RegisterController<PickAPotRoundController>();
			builder.RegisterController<PuppyLoveCollectionGameRoundController>();
		}

		private static void RegisterPickGames([NotNull] ContainerBuilder builder)
		{
			// The repository is built here, during registration, because its registration lists
			// are needed now to register the game controllers. The same instance is then handed to
			// the container.
			var repository = new PickGamesRepository();
			builder.RegisterInstance(typeof(IPickGamesRepository), repository);
			// Each entry adds its controller type under the key from GetRegistrationKey; the key
			// compares by value, so a key built later from the same city and type finds this
			// registration.
			foreach (var scatter in repository.ScatterRegistrations)
			{
				builder
					.Register(scatter.GameCtrlType)
					.As<ControllerWithResultBase<PickGameResultBase>>()
					.Keyed(scatter.GetRegistrationKey())
					.ExternallyOwned();
			}

			// Bonus wheels are registered the same way as scatter games, under the same base type
			// and the same kind of key.
			foreach (var wheel in repository.BonusWheelRegistrations)
			{
				builder
					.Register(wheel.GameCtrlType)
					.As<ControllerWithResultBase<PickGameResultBase>>()
					.Keyed(wheel.GetRegistrationKey())
					.ExternallyOwned();
			}

			// Mini games use the same pattern, so all three groups can be resolved through one
			// keyed lookup.
			foreach (var miniGame in repository.MiniGameRegistrations)
			{
				builder
					.Register(miniGame.GameCtrlType)
					.As<ControllerWithResultBase<PickGameResultBase>>()
					.Keyed(miniGame.GetRegistrationKey())
					.ExternallyOwned();
			}
		}
	}
}

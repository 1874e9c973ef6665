/*
 * When loaded into the container builder, this composition module registers the game controller
 * and the round controller for the puppy love progressive selection game.
 */
using BB.Features.Composition.Infra;
using BB.Slots.Features.SelectionGames.Composition;
using BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Controllers;
using Ioc;

namespace BB.Slots.Features.SelectionGames.Composition
{
	public class SelectionGamesModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			RegisterPuppyLoveProgressive(builder);
		}

		private static void RegisterPuppyLoveProgressive(ContainerBuilder builder)
		{
			builder.RegisterController<PuppyLoveGameController>();
			builder.RegisterController<PuppyLoveRoundController>();
		}
	}
}

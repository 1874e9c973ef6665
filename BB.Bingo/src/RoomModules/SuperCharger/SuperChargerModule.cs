/*
 * Registers the super charger power-up with the container. Its factory goes under the shared
 * power-up factory interface, and its controller class is registered so it can be built when asked
 * for.
 */
using BB.Bingo.RoomBasis.PowerUps.Common.Factories;
using BB.Bingo.RoomModules.SuperCharger.PowerUp;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.SuperCharger
{
	internal class SuperChargerModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.Register<IPowerUpControllerFactory, SuperChargerPowerUpControllerFactory>();
			builder.RegisterController<SuperChargerPowerUpController>();
		}
	}
}

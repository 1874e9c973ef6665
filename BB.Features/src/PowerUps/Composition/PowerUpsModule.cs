/*
 * Registers power-up views in the container: one shared PowerUpViewsFactory serves
 * IPowerUpViewsFactory, and PowerUpIconView is the content view for IGenericPowerUpIconView.
 */
using BB.Features.Composition.Infra;
using BB.Features.PowerUps.Views;
using Ioc;

namespace BB.Features.PowerUps.Composition
{
	public class PowerUpsModule : ICompositionModule
	{
		public void Load (ContainerBuilder container)
		{
			container.Register <IPowerUpViewsFactory, PowerUpViewsFactory>().SingleInstance();
			container.RegisterContentView<IGenericPowerUpIconView, PowerUpIconView>();
		}
	}
}

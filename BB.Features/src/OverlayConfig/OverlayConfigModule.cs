/*
 * Registers the overlay controller and its factory, making the factory resolvable as an
 * IFeatureControllerFactory.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Controller;
using Ioc;

namespace BB.Features.OverlayConfig
{
	public class OverlayConfigModule : ICompositionModule
	{
		public void Load(ContainerBuilder container)
		{
			container.RegisterController<OverlayConfigController>();
			container.Register<IFeatureControllerFactory, OverlayConfigFactory>();
		}
	}
}

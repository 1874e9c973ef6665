/*
 * Registers the Chef popup's page container factory, resources-paths provider and scoped
 * controller factory, using the CaribbeanCruise implementation for the page container factory.
 */
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.Composition
{
	internal class CaribbeanCruiseMetaModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.Register<IChefPageContainerFactory, CaribbeanCruisePageContainerFactory>();
			
			builder.Register<IChefPageResourcesPathsProvider, ChefPageResourcesPathsProvider>();
			
			builder.Register<IChefPageScopedControllerFactory, ChefPageScopedControllerFactory>();
		}
	}
}

/*
 * Binds the chef page's three page-level interfaces for the sweet shop. It uses its own container
 * factory but the base chef classes for resource paths and scoped controllers, where
 * FoodieMetaModule supplies Foodie ones.
 */
using Ioc;
using JetBrains.Annotations;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Composition.Infra;

namespace BB.Features.Chef.Popup.Composition
{
	[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
	internal class SweetShopMetaModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.Register<IChefPageContainerFactory, SweetShopPageContainerFactory>();
			builder.Register<IChefPageResourcesPathsProvider, ChefPageResourcesPathsProvider>();
			builder.Register<IChefPageScopedControllerFactory, ChefPageScopedControllerFactory>();
		}
	}
}

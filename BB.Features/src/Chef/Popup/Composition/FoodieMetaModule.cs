/*
 * Supplies the Foodie classes for the chef page container factory, the scoped controller factory
 * and the resources paths provider. SweetShopMetaModule binds these same three interfaces to
 * different classes.
 */
using Ioc;
using JetBrains.Annotations;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Composition.Infra;

namespace BB.Features.Chef.Popup.Composition
{
	[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
	internal class FoodieMetaModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.Register<IChefPageContainerFactory, FoodiePageContainerFactory>();
			builder.Register<IChefPageScopedControllerFactory, FoodiePageScopedControllerFactory>();
			builder.Register<IChefPageResourcesPathsProvider, FoodiePageResourcesPathsProvider>();
		}
	}
}

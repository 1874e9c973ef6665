/*
 * Binds the garden watering promo's component and presenter to their interfaces. The presenter is
 * marked ExternallyOwned, while the component is registered without that marking.
 */
using BB.Features.Chef.Popup.Garden.Watering.Promo;
using Ioc;
using JetBrains.Annotations;
using BB.Features.Composition.Infra;

namespace BB.Features.Chef.Popup.Composition.Common
{
	[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
	internal class ChefWateringPromoModule : ICompositionModule
	{
		public void Load([NotNull]ContainerBuilder builder)
		{
			builder.Register<IChefGardenWateringPromoComponent, ChefGardenWateringPromoComponent>();
			builder.Register<IChefGardenWateringPromoPresenter, ChefGardenWateringPromoPresenter>().ExternallyOwned();
		}
	}
}

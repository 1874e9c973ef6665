/*
 * Binds the pantry button's component and presenter, plus the pantry pass benefit tooltip, to
 * their interfaces so the container hands them out by type. Only the tooltip is marked
 * ExternallyOwned.
 */
using BB.Features.Chef.Popup.Common.Menu;
using BB.Features.Chef.Popup.Main.Navigation;
using JetBrains.Annotations;
using Ioc;
using BB.Features.Composition.Infra;

namespace BB.Features.Chef.Popup.Composition.Common
{
	[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
	internal class ChefPantryButtonModule : ICompositionModule
	{
		public void Load([NotNull] ContainerBuilder builder)
		{
			builder.Register<IPantryPassBenefitTooltip, PantryPassBenefitTooltip>().ExternallyOwned();
			builder.Register<IChefPantryButtonComponent, ChefPantryButtonComponent>();
			builder.Register<IChefPantryButtonPresenter, ChefPantryButtonPresenter>();
		}
	}
}

/*
 * Registers the tiers table popup's controller, showing-behavior factory, popup view and item
 * views with the container builder. The factory is registered as itself, while the popup and both
 * item views are marked ExternallyOwned.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.External.TiersTablePopup.Composition
{
    internal class ChefTiersTableModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<ChefTiersTablePopupController>();

            builder.Register<Common.ChefShowingBehaviorFactory>().AsSelf();
            builder.Register<IChefTiersTablePopup, ChefTiersTablePopup>().ExternallyOwned();
            builder.Register<ChefTiersMapPopupScrollItemView>().ExternallyOwned();
            builder.Register<ChefTiersMapPopupBenefitItemView>().ExternallyOwned();
        }
    }
}

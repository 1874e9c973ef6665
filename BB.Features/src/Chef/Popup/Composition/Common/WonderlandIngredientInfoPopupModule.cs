/*
 * Registers the Wonderland variant of the ingredient info popup in the container, together with
 * its popup view, send button, scroll item view and a binding factory typed to that scroll item
 * view.
 */
using BB.Features.Chef.Popup.IngredientInfoPopup;
using BB.Features.Chef.Popup.IngredientInfoPopup.Table;
using BB.Features.Composition.Infra;

namespace BB.Features.Chef.Popup.Composition.Common
{
    internal class WonderlandIngredientInfoPopupModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            // Exposed as ChefIngredientInfoPopupController, so anything that resolves that type
            // receives the Wonderland controller.
            builder.RegisterController<WonderlandIngredientInfoPopupController>().As<ChefIngredientInfoPopupController>();
            builder.Register<IChefIngredientInfoPopup, ChefIngredientInfoPopup>().ExternallyOwned();
            builder.Register<IChefSendIngredientButtonComponent, WonderlandSendIngredientButtonComponent>().ExternallyOwned();
            builder.Register<IChefIngredientInfoPopupBindingFactory, ChefIngredientInfoPopupBindingFactory<ChefIngredientInfoPopupScrollItemView>>();
            builder.Register<IChefIngredientInfoPopupScrollItemView, ChefIngredientInfoPopupScrollItemView>().ExternallyOwned();
        }
    }
}

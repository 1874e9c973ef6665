/*
 * Registers the family reunion version of the chef ingredient info popup in the container. This
 * covers its controller, the popup view, the request and send ingredient popups with their
 * commands and controllers, and the gifting view factory. It also covers the button, dropdown and
 * scroll item components the popup is built from. Changing a type here changes which
 * implementation is resolved for that interface in this composition.
 */
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.IngredientInfoPopup;
using BB.Features.Chef.Popup.IngredientInfoPopup.Table;
using BB.Features.Chef.Popup.IngredientsGifting;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.Composition.Common
{
    internal class FamilyReunionIngredientInfoPopupModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // Registered as the base ChefIngredientInfoPopupController, so a request for the base
            // controller type gets this variant.
            builder.RegisterController<FamilyReunionIngredientInfoPopupController>().As<ChefIngredientInfoPopupController>();

            builder.Register<IFamilyReunionIngredientInfoPopup, FamilyReunionIngredientInfoPopup>().ExternallyOwned();
            builder.Register<IShowChefRequestIngredientPopupCommand, ShowChefRequestIngredientPopupCommand>();
            builder.Register<IShowChefSendIngredientPopupCommand, ShowChefSendIngredientPopupCommand>();

            builder.RegisterController<ChefRequestIngredientPopupController>();
            builder.RegisterController<ChefSendIngredientPopupController>();

            builder.Register<IChefIngredientsGiftingViewFactory, ChefIngredientsGiftingViewFactory>();

            builder.Register<IChefSendIngredientButtonComponent, FamilyReunionSendIngredientButtonComponent>().ExternallyOwned();
            builder.Register<IChefRequestIngredientFromFriendButtonComponent, ChefRequestIngredientFromFriendButtonComponent>().ExternallyOwned();
            builder.Register<IChefRequestDropdownComponent, ChefRequestDropdownComponent>().ExternallyOwned();
            // The binding factory is closed over FamilyReunionIngredientInfoPopupScrollItemView,
            // the same scroll item type registered below.
            builder.Register<IChefIngredientInfoPopupBindingFactory, ChefIngredientInfoPopupBindingFactory<FamilyReunionIngredientInfoPopupScrollItemView>>();
            builder.Register<IChefIngredientInfoPopupScrollItemView, FamilyReunionIngredientInfoPopupScrollItemView>().ExternallyOwned();
        }
    }
}

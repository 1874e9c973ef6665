/*
 * Wires the ingredient info popup and the ingredient gifting popups into the container, covering
 * controllers, commands, view-model and view factories, and the components the popups are built
 * from. Controllers go through RegisterController, while the rest bind an interface to a class.
 * The popups, the scroll item view and several button and dropdown components are marked
 * ExternallyOwned, unlike the factories and commands.
 */
using BB.Features.Chef.Popup.IngredientInfoPopup;
using BB.Features.Chef.Popup.IngredientInfoPopup.Table;
using BB.Features.Chef.Popup.IngredientsGifting;
using BB.Features.Chef.Popup.Pantry.TradeOffer.ConfirmationPopups;
using Ioc;
using JetBrains.Annotations;
using BB.Features.Composition.Infra;

namespace BB.Features.Chef.Popup.Composition.Common
{
	[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
	internal class ChefIngredientInfoPopupModule : ICompositionModule
	{
		public void Load([NotNull] ContainerBuilder builder)
		{
			builder.RegisterController<ChefIngredientInfoPopupController>();	
			builder.Register<IChefOpenIngredientPopupCommand, ChefOpenIngredientPopupCommand>();
			builder.Register<IChefIngredientInfoPopupViewModelFactory, ChefIngredientInfoPopupViewModelFactory>();
			builder.Register<IChefRequestIngredientButtonComponent, ChefRequestIngredientButtonComponent>();
			builder.Register<IChefIngredientInfoComponent, ChefIngredientInfoComponent>();
			builder.Register<IChefIngredientGiftingComponent, ChefIngredientGiftingComponent>().ExternallyOwned();
			builder.Register<IChefIngredientInfoDishesTableComponent, ChefIngredientInfoDishesTableComponent>();
			builder.Register<IChefIngredientInfoPopup, ChefIngredientInfoPopup>().ExternallyOwned();
			
			// This second group serves the request and send ingredient popups, with one show
			// command and one controller registered for each.
			builder.Register<IShowChefRequestIngredientPopupCommand, ShowChefRequestIngredientPopupCommand>();
			builder.Register<IShowChefSendIngredientPopupCommand, ShowChefSendIngredientPopupCommand>();
			builder.RegisterController<ChefRequestIngredientPopupController>();
			builder.RegisterController<ChefSendIngredientPopupController>();
			builder.Register<IChefIngredientsGiftingViewFactory, ChefIngredientsGiftingViewFactory>();
			builder.Register<IChefSendIngredientButtonComponent, ChefSendIngredientButtonComponent>().ExternallyOwned();
			builder.Register<IChefRequestIngredientFromFriendButtonComponent, ChefRequestIngredientFromFriendButtonComponent>().ExternallyOwned();
			builder.Register<IChefRequestDropdownComponent, ChefRequestDropdownComponent>().ExternallyOwned();
			
			// The binding factory is closed over the concrete scroll item view type, and that same
			// view type is registered under its own interface on the next line.
			builder.Register<IChefIngredientInfoPopupBindingFactory, ChefIngredientInfoPopupBindingFactory<ChefIngredientInfoPopupScrollItemView>>();
			builder.Register<IChefIngredientInfoPopupScrollItemView, ChefIngredientInfoPopupScrollItemView>().ExternallyOwned();
			// The trade offer confirmation popup comes from the pantry namespace but is registered
			// here with the ingredient popup services.
			builder.Register<IChefTradeOfferConfirmationPopup, ChefTradeOfferConfirmationPopup>().ExternallyOwned();
		}
	}
}

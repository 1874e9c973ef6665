/*
 * Builds the table binding for ingredient rows, showing each row view model through a TView
 * created from scrollItemPath.
 */
using BB.Assets;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
	internal class ChefIngredientInfoPopupBindingFactory<TView> : IChefIngredientInfoPopupBindingFactory where TView : IChefIngredientInfoPopupScrollItemView
	{
		private readonly IUiFactory _uiFactory;

		public ChefIngredientInfoPopupBindingFactory(IUiFactory uiFactory)
		{
			_uiFactory = uiFactory;
		}

		public IDataViewBinding Create(string scrollItemPath, string dishTemplatePath, int averageDishesCount)
		{
			// The view is created as the shared row interface, so WithDishTemplatePath can be
			// chained onto it before it is returned.
			return new TableNodeBindingBuilder()
				.Add<ChefIngredientInfoPopupItemViewModel, TView>(
					() => _uiFactory
						.Create<IChefIngredientInfoPopupScrollItemView>(scrollItemPath)
						.WithDishTemplatePath(dishTemplatePath, averageDishesCount),
					2)
				.Build();
		}
	}
}

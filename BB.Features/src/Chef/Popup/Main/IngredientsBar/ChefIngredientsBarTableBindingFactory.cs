/*
 * Builds a table binding in which each ChefIngredientKitchenViewModel cell is shown by a view that
 * the UI factory creates from the given template path.
 */
using BB.Assets;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.Main.IngredientsBar
{
    internal class ChefIngredientsBarTableBindingFactory : IChefIngredientsBarTableBindingFactory
    {
        private readonly IUiFactory _uiFactory;

        public ChefIngredientsBarTableBindingFactory(IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
        }

        public IDataViewBinding Create(string ingredientViewPath)
        {
            return new TableNodeBindingBuilder()
                .Add<ChefIngredientKitchenViewModel, ChefIngredientKitchenView>(() => _uiFactory.Create<IChefIngredientKitchenView>(ingredientViewPath))
                .Build();
        }
    }
}

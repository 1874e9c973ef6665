/*
 * Immutable pair of a dishes table model and an ingredient, exposed as readonly fields for the
 * garden ingredient info content subclasses. The constructor stores both exactly as given, without
 * null checks.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.IngredientInfoPopup.Table;

namespace BB.Features.Chef.Popup.Garden.IngredientInfoPopup
{
    internal abstract class ChefGardenIngredientInfoContentViewModelBase
    {
        public readonly ChefIngredientInfoPopupDishesTableModel DishesTableModel;
        public readonly IngredientModel Ingredient;

        protected ChefGardenIngredientInfoContentViewModelBase(ChefIngredientInfoPopupDishesTableModel dishesTableModel, IngredientModel ingredient)
        {
            DishesTableModel = dishesTableModel;
            Ingredient = ingredient;
        }
    }
}

/*
 * Carries what one ingredient slot needs: the dish ingredient with its amounts, the picture path
 * and a lock flag, which is the only field writable after construction.
 */
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Main.IngredientsBar
{
    internal class ChefIngredientKitchenViewModel
    {
        public readonly DishIngredientModel DishIngredient;
        public readonly string ImagePath;
        public bool IsLocked;

        public ChefIngredientKitchenViewModel(DishIngredientModel dishIngredient, string imagePath, bool isLocked)
        {
            DishIngredient = dishIngredient;
            ImagePath = imagePath;
            IsLocked = isLocked;
        }
    }
}

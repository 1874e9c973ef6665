/*
 * Carries one ingredient, its image path and whether its button can be clicked;
 * ChefGoldenPantryIngredientView reads these in SetData and calls DoClick on it when clicked.
 */
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.GoldenPantry.IngredientsTable
{
    internal class ChefGoldenPantryIngredientViewModel : Infra.ViewModelBase
    {
        public readonly IngredientModel IngredientModel;
        public readonly string ImagePath;
        /// <summary>
        /// Writable, unlike the other fields, so the clickable flag can change after construction;
        /// the view picks it up on its next SetData.
        /// </summary>
        public bool IsClickable;

        public ChefGoldenPantryIngredientViewModel(IngredientModel ingredientModel, string imagePath, bool isClickable)
        {
            IngredientModel = ingredientModel;
            ImagePath = imagePath;
            IsClickable = isClickable;
        }
    }
}

/*
 * Bundles an ingredient with its image path and unlock flag for one pantry cell, and copies the
 * ingredient's Id and Name into the base view-model fields.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Infra;

namespace BB.Features.Chef.Popup.Pantry.IngredientsTable
{
    internal class ChefIngredientPantryViewModel : ViewModelBase
    {
        public readonly IngredientModel IngredientModel;
        public readonly string ImagePath;
        public readonly bool IsUnlocked;

        public ChefIngredientPantryViewModel(IngredientModel ingredientModel, string imagePath, bool isUnlocked)
        {
            IngredientModel = ingredientModel;
            ImagePath = imagePath;
            Id = ingredientModel.Id;
            Name = ingredientModel.Name;
            IsUnlocked = isUnlocked;
        }
    }
}

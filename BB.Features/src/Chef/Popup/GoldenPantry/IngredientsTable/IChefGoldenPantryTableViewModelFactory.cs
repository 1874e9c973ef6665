/*
 * Creates the pantry table view model from the number of items per row and whether ingredients are
 * clickable.
 */
namespace BB.Features.Chef.Popup.GoldenPantry.IngredientsTable
{
    internal interface IChefGoldenPantryTableViewModelFactory
    {
        ChefGoldenPantryTableViewModel Create(int itemsPerRow, bool areIngredientsClickable);
    }
}

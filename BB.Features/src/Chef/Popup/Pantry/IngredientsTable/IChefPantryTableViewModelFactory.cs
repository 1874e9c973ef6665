/*
 * Creates the pantry table view model for a given items-per-row count.
 */
namespace BB.Features.Chef.Popup.Pantry.IngredientsTable
{
    internal interface IChefPantryTableViewModelFactory
    {
        ChefPantryTableViewModel Create(int itemsPerRow);
    }
}

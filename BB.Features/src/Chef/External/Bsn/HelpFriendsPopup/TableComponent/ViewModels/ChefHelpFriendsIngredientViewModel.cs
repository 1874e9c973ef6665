/*
 * Immutable ingredient data for a help-request row: an id, the name shown in the row, and the
 * image path that the row's remote image node is given.
 */
namespace BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent.ViewModels
{
	internal class ChefHelpFriendsIngredientViewModel
	{
		public readonly int IngredientId;
		public readonly string IngredientName;
		public readonly string IngredientImagePath;

		public ChefHelpFriendsIngredientViewModel(int ingredientId, string ingredientName, string ingredientImagePath)
		{
			IngredientId = ingredientId;
			IngredientName = ingredientName;
			IngredientImagePath = ingredientImagePath;
		}
	}
}

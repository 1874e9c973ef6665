/*
 * Builds view models for the garden ingredient info content and for the dishes table. It looks
 * ingredients up in the current session's restaurant and resolves image paths for that session.
 * Both garden methods share CreateDishesTableModel, which turns each dish that uses an ingredient
 * into a dish view model carrying that ingredient's amount to cook.
 */
using System.Linq;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Garden.IngredientInfoPopup;
using BB.Features.Chef.Popup.Garden.Models;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
	internal class ChefIngredientInfoPopupViewModelFactory : IChefIngredientInfoPopupViewModelFactory
	{
		private readonly IChefResourcesPathResolver _pathResolver;
		private readonly ChefSession _chefSession;

		public ChefIngredientInfoPopupViewModelFactory(
			IChefResourcesPathResolver pathResolver,
			ChefSession chefSession)
		{
			_pathResolver = pathResolver;
			_chefSession = chefSession;
		}

		public ChefGardenIngredientInfoPlantingContentViewModel CreateGardenIngredientInfoPlantingContentViewModel(
			ChefGardenSeed seed, bool isViewOnly)
		{
			// The seed id doubles as the ingredient key, and the same id resolves the large
			// ingredient image.
			var ingredientModel = _chefSession.Restaurant.AllIngredients[seed.Id];
			var tableModel = CreateDishesTableModel(ingredientModel);

			return new ChefGardenIngredientInfoPlantingContentViewModel(
				seed, tableModel, ingredientModel, isViewOnly,
				_pathResolver.GetIngredientImagePath(_chefSession.Id, seed.Id, ChefResourceSize.Large));
		}

		public ChefGardenIngredientInfoRemovingContentViewModel CreateGardenIngredientInfoRemovingContentViewModel(
			ChefGardenPlantedSpot spot)
		{
			var ingredientModel = _chefSession.Restaurant.AllIngredients[spot.Seed.Id];
			var tableModel = CreateDishesTableModel(ingredientModel);

			return new ChefGardenIngredientInfoRemovingContentViewModel(spot, tableModel, ingredientModel);
		}

		public ChefIngredientInfoPopupDishesTableModel CreateDishesTableModel(IngredientModel targetIngredient)
		{
			// Dishes keep the ingredient's order and are copied into an array for the table.
			var dishViewModels = targetIngredient.Dishes.Select(d => CreateDishViewModel(d, targetIngredient));

			return new ChefIngredientInfoPopupDishesTableModel(dishViewModels.ToArray());
		}
		
		private ChefDishIngredientInfoPopupViewModel CreateDishViewModel(DishModel dishModel,
																		 IngredientModel targetIngredient)
		{
			// First needs the target ingredient in each listed dish's ingredients and throws
			// InvalidOperationException when there is no match.
			var dishIngredient = dishModel.Ingredients.First(i => i.Ingredient.Id == targetIngredient.Id);
			var imagePath = _pathResolver.GetDishImagePath(_chefSession.Id, dishModel.Id, ChefResourceSize.Medium);

			// A dish counts as locked when its cook state equals Locked; the amount comes from the
			// matching dish ingredient.
			return new ChefDishIngredientInfoPopupViewModel(dishModel.Name, dishModel.WasCooked,
				dishModel.CookState == CookStateType.Locked, imagePath, dishIngredient.AmountToCook);
		}
	}
}

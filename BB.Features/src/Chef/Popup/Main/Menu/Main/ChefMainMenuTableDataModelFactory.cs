/*
 * Builds the main menu's table model from the session's current category. It turns each dish into
 * a view model whose kind depends on its category and type, and attaches small image paths and
 * ingredient view models. It also adds an optional missing-ingredient view model. The resulting
 * array keeps category order and goes to ChefMainMenuTableDataModel, which arranges it in two
 * columns.
 */
using System;
using System.Linq;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common.Menu.Item;
using BB.Features.Chef.Popup.Main.IngredientsBar;
using BB.Features.Chef.Popup.Main.Menu.Main.Item;
using BB.Features.Chef.Popup.Main.Menu.Main.Item.MissingIngredient;
using BB.Utils;
using Monosyne.MVC;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Main.Menu.Main
{
    internal class ChefMainMenuTableDataModelFactory : IChefMainMenuTableDataModelFactory
    {
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;

        public ChefMainMenuTableDataModelFactory(ChefSession chefSession, IChefResourcesPathResolver chefResourcesPathResolver)
        {
            _chefSession = chefSession;
            _chefResourcesPathResolver = chefResourcesPathResolver;
        }

        public AbstractTableModel Create()
        {
            // The array is sized to the category's dish count and filled by index, so each dish
            // keeps its position in the category order.
            var dishes = new ChefMenuDishViewModel[_chefSession.CurrentCategory.Dishes.Count];

            _chefSession.CurrentCategory.Dishes.ForEach((dish, index) => { dishes[index] = CreateDish(dish, index); });
            return new ChefMainMenuTableDataModel(dishes);
        }

        private ChefMenuDishViewModel CreateDish(DishModel dishModel, int index)
        {
            var ingredients = CreateIngredients(dishModel);
            var missingIngredient = CreateMissingIngredient(dishModel.Indications?.MissingIngredient);

            ChefMenuDishViewModel dish;

            // A secret category takes priority over the featured type: a featured dish in a secret
            // category still gets the secret view model.
            if (dishModel.Category.IsSecret)
            {
                dish = new ChefMainMenuDishSecretViewModel(dishModel, ingredients, missingIngredient, index);
            }
            else if (dishModel.Type == DishType.Featured)
            {
                dish = new ChefMainMenuDishFeaturedViewModel(dishModel, ingredients, missingIngredient, index);
            }
            else
            {
                dish = new ChefMainMenuDishViewModel(dishModel, ingredients, missingIngredient, index);
            }

            dish.ImagePath = _chefResourcesPathResolver.GetDishImagePath(_chefSession.Id, dishModel.Id, ChefResourceSize.Small);
            // Only the dish whose id matches the session's current dish is marked selected; when
            // no dish is current, none is.
            dish.Selected = _chefSession.CurrentDish?.Id == dishModel.Id;
            return dish;
        }

        /// <summary>
        /// Every ingredient gets a small image path, and each ingredient view model is marked
        /// locked when the dish's category is locked.
        /// </summary>
        private ChefIngredientKitchenViewModel[] CreateIngredients(DishModel dishModel) =>
            dishModel.Ingredients
                     .Select(dishIngredientModel =>
                                 new ChefIngredientKitchenViewModel(
                                     dishIngredientModel,
                                     _chefResourcesPathResolver.GetIngredientImagePath(
                                         _chefSession.Id,
                                         dishIngredientModel.Ingredient.Id,
                                         ChefResourceSize.Small),
                                     dishModel.Category.IsLocked))
                     .ToArray();

        private ChefMainMenuDishMissingIngredientViewModel CreateMissingIngredient(MissingIngredientModel model)
        {
            ChefMainMenuDishMissingIngredientViewModel missingIngredient = null;
            // Returns null when there is no missing-ingredient model. That includes a dish without
            // indications, since the caller passes null in that case.
            if (model != null)
            {
                var imagePath = _chefResourcesPathResolver.GetIngredientImagePath(_chefSession.Id, model.DishIngredient.Ingredient.Id,
                    ChefResourceSize.Small);
                var ingredient = model.DishIngredient.Ingredient;
                missingIngredient = new ChefMainMenuDishMissingIngredientViewModel(model.MissingAmount, ingredient, imagePath);            
            }

            return missingIngredient;
        }
    }
}

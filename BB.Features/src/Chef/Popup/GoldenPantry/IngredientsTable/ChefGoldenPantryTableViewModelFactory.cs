/*
 * Builds the golden pantry table model from the session restaurant's pantry ingredients. It keeps
 * an ingredient when its minimum category is zero or unlocked, and when it has no expiration date
 * or expires after now plus the data provider's hide time. Each kept ingredient gets a view model
 * with its medium image path and the given clickable flag. The view models are then packed in
 * order onto shelves of itemsPerRow each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;

namespace BB.Features.Chef.Popup.GoldenPantry.IngredientsTable
{
    internal class ChefGoldenPantryTableViewModelFactory : IChefGoldenPantryTableViewModelFactory
    {
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly ChefSession _chefSession;
        private readonly IChefGoldenPantryDataProvider _goldenPantryDataProvider;

        public ChefGoldenPantryTableViewModelFactory(
            IChefResourcesPathResolver chefResourcesPathResolver,
            ChefSession chefSession,
            IChefGoldenPantryDataProvider goldenPantryDataProvider)
        {
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefSession = chefSession;
            _goldenPantryDataProvider = goldenPantryDataProvider;
        }

        public ChefGoldenPantryTableViewModel Create(int itemsPerRow, bool areIngredientsClickable)
            => new ChefGoldenPantryTableViewModel(CreateShelves(itemsPerRow, areIngredientsClickable));

        private IReadOnlyList<ChefGoldenPantryShelfTableModel> CreateShelves(int itemsPerRow, bool areIngredientsClickable)
        {
            var shelves = new System.Collections.Generic.List<ChefGoldenPantryShelfTableModel>();
            var ingredientsOnShelf = new List<ChefGoldenPantryIngredientViewModel>();

            var ingredients = CreateIngredients(areIngredientsClickable);

            foreach (var ingredient in ingredients)
            {
                // A shelf is closed only when another ingredient arrives. For example, with
                // itemsPerRow 3, seven ingredients give shelves of 3, 3 and 1, and six give 3 and
                // 3.
                if (ingredientsOnShelf.Count == itemsPerRow)
                {
                    shelves.Add(new ChefGoldenPantryShelfTableModel(ingredientsOnShelf, itemsPerRow));
                    ingredientsOnShelf = new System.Collections.Generic.List<ChefGoldenPantryIngredientViewModel>();
                }

                ingredientsOnShelf.Add(ingredient);
            }

            // The last shelf is always added, so zero ingredients still yield one empty shelf. The
            // controller's Shelves[0] read depends on this.
            shelves.Add(new ChefGoldenPantryShelfTableModel(ingredientsOnShelf, itemsPerRow));

            return shelves;
        }

        private System.Collections.Generic.IEnumerable<ChefGoldenPantryIngredientViewModel> CreateIngredients(bool areIngredientsClickable)
        {
            // Ingredients are hidden some time before they actually expire. For example, with a
            // hide time of 10 minutes, an ingredient expiring in 5 minutes is left out.
            DateTime adjustedTimeNow = Time.Now.Add(_goldenPantryDataProvider.Model.SpecialIngredientsHideTimeBeforeExpiration);
            return
                _chefSession.Restaurant.PantryIngredients
                    .Where(ingredient => ingredient.MinCategoryId == 0 || _chefSession.Restaurant.Categories.First(c => c.Id == ingredient.MinCategoryId).IsUnlocked)
                    .Where(ingredient => ingredient.ExpirationDate == null || ingredient.ExpirationDate > adjustedTimeNow)
                    .Select(ingredient => new ChefGoldenPantryIngredientViewModel(ingredient, _chefResourcesPathResolver.GetIngredientImagePath(_chefSession.Id, ingredient.Id, ChefResourceSize.Medium), areIngredientsClickable));
        }
    }
}

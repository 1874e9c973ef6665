/*
 * Builds the pantry table model from the session's restaurant. Ingredients whose category is
 * unlocked come first, laid out on shelves of itemsPerRow. Locked-category ingredients follow.
 * Within those, ingredients whose set is unlocked are grouped per category, with a locked-category
 * header shelf first in each group. They are followed by ingredients whose set is locked, grouped
 * per set, with a locked-set header shelf first in each group. The expiration data comes from the
 * pantry's first ingredient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Utils;

namespace BB.Features.Chef.Popup.Pantry.IngredientsTable
{
    internal class ChefPantryTableViewModelFactory : IChefPantryTableViewModelFactory
    {
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly ChefSession _chefSession;

        public ChefPantryTableViewModelFactory(IChefResourcesPathResolver chefResourcesPathResolver,
            ChefSession chefSession)
        {
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefSession = chefSession;
        }

        public ChefPantryTableViewModel Create(int itemsPerRow)
        {
            // The first pantry ingredient supplies the exclusive date, so PantryIngredients must
            // be non-empty or the indexer throws.
            var exclusiveExpirationDate = _chefSession.Restaurant.PantryIngredients[0].ExpirationDate;
            // The count is taken only when the first ingredient expires. For example, dates [d,
            // null, d] give date d and count 2, while [null, d] gives no date and count 0.
            var expiringIngredientsCount = exclusiveExpirationDate == null
                ? 0
                : _chefSession.Restaurant.PantryIngredients.Count(i => i.ExpirationDate != null);

            return new ChefPantryTableViewModel(
                CreateShelves(itemsPerRow),
                exclusiveExpirationDate,
                expiringIngredientsCount,
                itemsPerRow);
        }

        /// <summary>
        /// Protected virtual so a subclass can change the locked layout. The input is listed once
        /// because it is filtered twice, once for unlocked sets and once for locked sets.
        /// </summary>
        protected virtual IEnumerable<ChefPantryShelfViewModel> CreateLockedCategoriesShelves(IEnumerable<IngredientModel> categoriesIngredients,
            int ingredientsPerShelf)
        {
            var categoriesIngredientsList = categoriesIngredients.ToList();

            // GroupBy keeps keys in first-appearance order, so category groups follow the pantry
            // order, and all category shelves come before any set shelves.
            return categoriesIngredientsList.Where(IsSetUnlocked)
                .GroupBy(ingredient => _chefSession.Restaurant.AllCategories[ingredient.MinCategoryId])
                .SelectMany(categoryIngredients => CreateLockedCategoryShelves(categoryIngredients, categoryIngredients.Key, ingredientsPerShelf))
                .Concat(CreateLockedSetsShelves(categoriesIngredientsList.Where(IsSetLocked), ingredientsPerShelf));
        }

        private IReadOnlyList<ChefPantryShelfViewModel> CreateShelves(int itemsPerRow)
        {
            var result = new List<ChefPantryShelfViewModel>();

            result.AddRange(CreateUnlockedCategoriesShelves(
                _chefSession.Restaurant.PantryIngredients.Where(IsCategoryUnlocked), itemsPerRow));
            result.AddRange(CreateLockedCategoriesShelves(
                _chefSession.Restaurant.PantryIngredients.Where(IsCategoryLocked), itemsPerRow));

            return result;
        }

        private bool IsCategoryUnlocked(IngredientModel ingredient)
        {
            // MinCategoryId 0 counts as unlocked without a lookup in AllCategories. Every other id
            // must be a valid key there.
            return ingredient.MinCategoryId == 0 || _chefSession.Restaurant.AllCategories[ingredient.MinCategoryId].IsUnlocked;
        }

        private bool IsCategoryLocked(IngredientModel ingredient)
        {
            return !IsCategoryUnlocked(ingredient);
        }

        private IEnumerable<ChefPantryShelfViewModel> CreateUnlockedCategoriesShelves(IEnumerable<IngredientModel> ingredients, int itemsPerRow)
        {
            // Each batch becomes one plain shelf with its ingredients marked unlocked.
            return ingredients.Batch(itemsPerRow)
                .Select(i => new ChefPantryShelfViewModel(CreateShelfIngredients(i, true)));
        }

        private IEnumerable<ChefPantryShelfViewModel> CreateLockedCategoryShelves(IEnumerable<IngredientModel> categoryIngredients, CategoryModel category,
            int ingredientsPerShelf)
        {
            // Only the first batch of a category gets the locked-category shelf. With three
            // batches, the first is a ChefPantryLockedCategoryShelfViewModel and the other two are
            // plain shelves. Every ingredient is marked locked.
            return categoryIngredients
                .Batch(ingredientsPerShelf)
                .Select((shelfIngredients, shelfIndex) =>
                    shelfIndex == 0
                        ? new ChefPantryLockedCategoryShelfViewModel(CreateShelfIngredients(shelfIngredients, false), category)
                        : (ChefPantryShelfViewModel)new ChefPantryShelfViewModel(CreateShelfIngredients(shelfIngredients, false)));
        }

        private bool IsSetUnlocked(IngredientModel ingredient)
        {
            // Reached from CreateShelves only with locked-category ingredients, whose
            // MinCategoryId is non-zero, so the lookup goes through a real category.
            return _chefSession.Restaurant.AllCategories[ingredient.MinCategoryId].CategorySet.IsUnlocked;
        }

        private bool IsSetLocked(IngredientModel ingredient)
        {
            return !IsSetUnlocked(ingredient);
        }

        private IEnumerable<ChefPantryShelfViewModel> CreateLockedSetsShelves(IEnumerable<IngredientModel> setsIngredients, int ingredientsPerShelf)
        {
            return setsIngredients                
                .GroupBy(ingredient => _chefSession.Restaurant.AllCategories[ingredient.MinCategoryId].CategorySet)
                .SelectMany(setIngredients => CreateLockedSetShelves(setIngredients, setIngredients.Key, ingredientsPerShelf));
        }

        private IEnumerable<ChefPantryShelfViewModel> CreateLockedSetShelves(IEnumerable<IngredientModel> setIngredients, CategorySetModel categorySet, int ingredientsPerShelf)
        {
            // Same layout as the per-category shelves: the first batch carries the locked-set
            // header shelf and later batches are plain, all locked.
            return setIngredients
                .Batch(ingredientsPerShelf)
                .Select((shelfIngredients, shelfIndex) =>
                    shelfIndex == 0
                        ? new ChefPantryLockedSetShelfViewModel(CreateShelfIngredients(shelfIngredients, false), categorySet)
                        : (ChefPantryShelfViewModel)new ChefPantryShelfViewModel(CreateShelfIngredients(shelfIngredients, false)));
        }

        protected IReadOnlyList<ChefIngredientPantryViewModel> CreateShelfIngredients(IEnumerable<IngredientModel> shelfIngredients, bool isUnlocked)
        {
            // Every ingredient gets the medium image path for this session, and the same unlocked
            // flag as its whole shelf.
            return shelfIngredients.SelectArray(ingredient => new ChefIngredientPantryViewModel(ingredient,
                _chefResourcesPathResolver.GetIngredientImagePath(_chefSession.Id, ingredient.Id, ChefResourceSize.Medium),
                isUnlocked));
        }
    }
}

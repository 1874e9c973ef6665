/*
 * Builds a linked restaurant model by pairing each static config DTO with the user's state DTO of
 * the same id. Create runs a fixed sequence: ingredients first, then categories with their dishes
 * (which look ingredients up), then dish-to-category back-links, ordered category and category-set
 * lists, the optional special dish, and finally ingredient-to-dish links once every dish is known.
 * Several steps set properties on models after construction (Category, CategorySet, OrderId,
 * Dishes), so reordering the steps in Create can leave links unset. Missing user entries for
 * configured ingredients, categories, dishes or category sets raise ArgumentException, while some
 * unmatched ids are silently dropped instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Infrastructure.Communication.Dto.SpecialDishStampCards;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Features.StyleUi;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.Chef.Infrastructure
{
    internal class RestaurantModelFactory : IRestaurantModelFactory
    {
        /// <summary>
        /// These initialisers are always replaced by the constructor; the cook-state converter
        /// turns both regular and special user dish DTOs into a cook state.
        /// </summary>
        private readonly IChefCookStateTypeConverter _cookStateTypeConverter = default;
        private readonly IStyleUiConverter _styleUiConverter = default;
        private readonly IRewardConverter _rewardConverter = default;

        public RestaurantModelFactory(IChefCookStateTypeConverter cookStateTypeConverter, IStyleUiConverter styleUiConverter, IRewardConverter rewardConverter)
        {
            _cookStateTypeConverter = cookStateTypeConverter;
            _styleUiConverter = styleUiConverter;
            _rewardConverter = rewardConverter;
        }

        /// <summary>
        /// Returns a fresh set of dictionaries and models on each call; the only shared state is
        /// the three injected converters.
        /// </summary>
        public RestaurantModel Create(RestaurantConfigDto restaurantConfig, UserRestaurantDto userRestaurant, int? currentCompletionProgress)
        {
            Dictionary<int, IngredientModel> ingredients = CreateIngredients(restaurantConfig.ingredients, userRestaurant.ingredients);
            (var categories, Dictionary<int, DishModel> dishes) = CreateCategoriesAndDishes(restaurantConfig.categories, userRestaurant.categories, ingredients);

            // Dishes are built before their category objects exist, so the back-reference is
            // filled here. Each dish's CategoryId came from the config it was built under, so this
            // lookup cannot miss.
            foreach (KeyValuePair<int, DishModel> dishPair in dishes)
            {
                dishPair.Value.Category = categories[dishPair.Value.CategoryId];
            }

            // Categories keep the config order and get 1-based OrderId values; category sets group
            // this list, so each set's categories follow the same order.
            IReadOnlyList<CategoryModel> categoriesList = CreateCategoriesList(restaurantConfig, categories);
            Dictionary<int, CategorySetModel> categorySets = CreateCategorySets(restaurantConfig.categorySets, categoriesList);
            IReadOnlyList<CategorySetModel> categorySetsList = CreateCategorySetsList(restaurantConfig.categorySets, categorySets);

            // The special dish's order is taken from the stamp card entry with the same id as the
            // user's special dish; it stays null when there is no stamp card collection.
            SpecialDishModel specialDish = CreateSpecialDish(restaurantConfig.specialDish, userRestaurant.specialDish, categoriesList, ingredients, GetSpecialDishOrder(userRestaurant.specialDishStampCard?.specialDishCollection, userRestaurant.specialDish));

            if (specialDish != null)
            {
                // Added only after the back-link loop above, so the special dish gets its category
                // from its constructor instead. A regular dish with the same id would be replaced
                // here.
                dishes[specialDish.Id] = specialDish;
            }

            foreach (IngredientModel ingredientModel in ingredients.Values)
            {
                // Runs after every dish, including the special one, is in the dictionary; ids
                // listed by an ingredient config with no built dish are skipped rather than
                // raising.
                ingredientModel.Dishes = ingredientModel.DishesIds.Where(id => dishes.ContainsKey(id)).Select(id => dishes[id]).ToArray();
            }

            // CreateIngredients has already checked that every user ingredient has a config entry,
            // so this lookup cannot miss; the pantry keeps the user's ingredient order.
            IngredientModel[] pantryIngredients = userRestaurant.ingredients.Select(x => ingredients[x.id]).ToArray();

            // The last argument is true when no previous progress was passed or it differs from
            // the user's current progress: null gives true, 3 against 3 gives false, 2 against 3
            // gives true.
            return new RestaurantModel
            (
                restaurantConfig.id,
                restaurantConfig.name,
                userRestaurant.isCompleted,
                userRestaurant.completionState,
                userRestaurant.completionProgress,
                restaurantConfig.endTime?.ToDateTime() ?? new DateTime(),
                userRestaurant.latestUnlockedCategoryId,
                userRestaurant.rewards.SelectArraySafe(_rewardConverter.Convert),
                specialDish,
                userRestaurant.shouldShowCookMultipleTimes,
                userRestaurant.shouldShowSpecialFeatureAreaTooltip,
                userRestaurant.isSpecialDishCharactersEnabled,
                CreateRecompletionModel(userRestaurant.recompletion),
                currentCompletionProgress == null || currentCompletionProgress.Value != userRestaurant.completionProgress
            )
            {
                AllIngredients = ingredients,
                AllDishes = dishes,
                AllCategories = categories,
                AllCategorySets = categorySets,
                Categories = categoriesList,
                CategorySets = categorySetsList,
                PantryIngredients = pantryIngredients
            };
        }

        /// <summary>
        /// Returns null when the config lists no category sets; CreateCategorySetsList then passes
        /// that null on. Every configured set id should belong to at least one category, because
        /// the later list lookup indexes the dictionary built here.
        /// </summary>
        private static Dictionary<int, CategorySetModel> CreateCategorySets(CategorySetConfigDto[] categorySetConfigs, IReadOnlyList<CategoryModel> categories)
        {
            if (categorySetConfigs.Length == 0)
            {
                return null;
            }

            // GroupBy keeps groups in first-appearance order and members in list order, so each
            // group is never empty and follows category OrderId.
            Dictionary<int, CategorySetModel> categorySets = categories.GroupBy(c => c.CategorySetId).Select(categoriesGroup => CreateCategorySet(categorySetConfigs, categoriesGroup)).ToDictionary(s => s.Id);

            foreach (CategoryModel categoryModel in categories)
            {
                categoryModel.CategorySet = categorySets[categoryModel.CategorySetId];
            }

            return categorySets;
        }

        /// <summary>
        /// Walks the category configs and requires a user category with the same id; user
        /// categories with no config entry are ignored. The shared dishesDict collects dishes from
        /// all categories, so a dish id repeated in two categories keeps the later one.
        /// </summary>
        private (Dictionary<int, CategoryModel>, Dictionary<int, DishModel> AllDishes) CreateCategoriesAndDishes(CategoryConfigDto[] categoryConfigs, UserCategoryDto[] userCategories, Dictionary<int, IngredientModel> ingredients)
        {
            var categories = new Dictionary<int, CategoryModel>();

            var dishesDict = new Dictionary<int, DishModel>();

            foreach (CategoryConfigDto categoryConfig in categoryConfigs)
            {
                UserCategoryDto userCategory = userCategories.FirstOrDefault(c => c.id == categoryConfig.id);

                if (userCategory == null)
                {
                    throw new ArgumentException($"Category (id:{categoryConfig.id}) was not found in userCategories");
                }

                // Dishes are sorted by their config order field, not by their position in the
                // config array; OrderBy is stable, so equal orders keep array order.
                DishModel[] dishes = CreateDishes(categoryConfig, userCategory, ingredients, ref dishesDict)
                    .OrderBy(d => d.OrderId).ToArray();

                categories[categoryConfig.id] = CreateCategory(categoryConfig, userCategory, dishes);
            }

            return (categories, dishesDict);
        }

        /// <summary>
        /// Returns dishes in config array order, and each dish config needs a user dish with the
        /// same id. The lookup scans the user dishes once per config entry.
        /// </summary>
        private IReadOnlyList<DishModel> CreateDishes(CategoryConfigDto categoryConfig, UserCategoryDto userCategory, Dictionary<int, IngredientModel> ingredients, ref Dictionary<int, DishModel> dishesDict)
        {
            DishConfigDto[] dishConfigs = categoryConfig.dishes;
            UserDishDto[] userDishes = userCategory.dishes;

            var dishes = new DishModel[dishConfigs.Length];

            for (int i = 0; i < dishConfigs.Length; i++)
            {
                DishConfigDto dishConfig = dishConfigs[i];
                UserDishDto userDish = userDishes.FirstOrDefault(d => d.id == dishConfig.id);

                if (userDish == null)
                {
                    throw new ArgumentException($"Dish (id:{dishConfig.id}) was not found in userCategory.dishes");
                }

                DishModel dishModel = CreateDish(dishConfig, userDish, categoryConfig.id, ingredients);

                dishes[i] = dishModel;

                dishesDict[dishModel.Id] = dishModel;
            }

            return dishes;
        }

        /// <summary>
        /// Checks both directions: each config ingredient needs user state, and each user
        /// ingredient needs a config. A duplicate config id keeps the last one built.
        /// </summary>
        private static Dictionary<int, IngredientModel> CreateIngredients(IngredientConfigDto[] ingredientConfigs, UserIngredientDto[] userIngredients)
        {
            var ingredients = new Dictionary<int, IngredientModel>();

            foreach (IngredientConfigDto ingredientConfig in ingredientConfigs)
            {
                UserIngredientDto userIngredient = userIngredients.FirstOrDefault(x => x.id == ingredientConfig.id);

                if (userIngredient == null)
                {
                    throw new ArgumentException($"Ingredient (id:{ingredientConfig.id}) was not found in userIngredients");
                }

                ingredients[ingredientConfig.id] = CreateIngredient(ingredientConfig, userIngredient);
            }

            // Catches user ingredients the loop never visited, which would otherwise make the
            // pantry lookup in Create fail.
            if (userIngredients.Any(x => !ingredients.ContainsKey(x.id)))
            {
                throw new ArgumentException("No config found for user ingredient");
            }

            return ingredients;
        }

        /// <summary>
        /// A set counts as completed only when all its categories are; it is unlocked, visible or
        /// promoted when any category is, and its cook state is the highest among its categories.
        /// </summary>
        private static CategorySetModel CreateCategorySet(CategorySetConfigDto[] categorySetConfigs, IGrouping<int, CategoryModel> categoriesGroup)
        {
            CategorySetConfigDto categorySetConfig = categorySetConfigs.FirstOrDefault(s => s.id == categoriesGroup.Key);

            if (categorySetConfig == null)
            {
                throw new ArgumentException($"Category set (id:{categoriesGroup.Key}) was not found in categorySets");
            }

            List<CategoryModel> categoriesList = categoriesGroup.ToList();

            return new CategorySetModel(
                categorySetConfig.id,
                categorySetConfig.name,
                categoriesList.All(c => c.IsCompleted),
                categoriesList.Any(c => c.IsUnlocked),
                categorySetConfig.isSecret,
                categoriesList.Any(c => c.IsVisible),
                categoriesList,
                categoriesList.Any(c => c.HasPromo),
                categoriesList.Max(c => c.CookState),
                categorySetConfig.featureId);
        }

        /// <summary>
        /// The category's cook state is the highest cook state among its dishes; reward DTOs go
        /// through the shared reward converter.
        /// </summary>
        private CategoryModel CreateCategory(CategoryConfigDto categoryConfig, UserCategoryDto userCategory, IReadOnlyList<DishModel> dishes)
        {
            return new CategoryModel(
                categoryConfig.id,
                categoryConfig.setId,
                categoryConfig.name,
                userCategory.isCompleted,
                dishes.Max(c => c.CookState),
                userCategory.highlightedDishId,
                userCategory.hasPromo,
                userCategory.unlocked,
                categoryConfig.isSecret,
                userCategory.visible, 
                dishes,
                userCategory.rewards.SelectArraySafe(_rewardConverter.Convert));
        }

        /// <summary>
        /// The featured flag picks Featured or Regular; indications and ingredient lists are
        /// resolved against the already built ingredient dictionary.
        /// </summary>
        private DishModel CreateDish(DishConfigDto dishConfig, UserDishDto userDish, int categoryId, Dictionary<int, IngredientModel> ingredients)
        {
            return new DishModel
            (
                dishConfig.id,
                categoryId,
                dishConfig.name,
                dishConfig.description,
                userDish.amount,
                _cookStateTypeConverter.Convert(userDish),
                userDish.wasCooked,
                userDish.multipleCookAvailable,
                dishConfig.order,
                CreatePromo(userDish.promo),
                CreateExtraDishReward(userDish.extraDishReward),
                dishConfig.isFeatured ? DishType.Featured : DishType.Regular,
                CreateDishIndications(userDish.indications, ingredients),
                CreateDishIngredients(dishConfig, ingredients),
                userDish.rewards.SelectArraySafe(_rewardConverter.Convert)
            );
        }

        /// <summary>
        /// A missing minCategoryId becomes 0, and the expiration date is converted only when the
        /// user DTO has one.
        /// </summary>
        private static IngredientModel CreateIngredient(IngredientConfigDto ingredientConfig, UserIngredientDto userIngredient)
        {
            return new IngredientModel
            (
                ingredientConfig.id,
                ingredientConfig.name,
                ingredientConfig.description,
                ingredientConfig.rarity,
                ingredientConfig.isTradable,
                ingredientConfig.dishesIds,
                ingredientConfig.specialState,
                ingredientConfig.minCategoryId ?? 0,
                userIngredient.amount,
                userIngredient.isNew,
                userIngredient.expirationDate != null ? userIngredient.expirationDate.Value.ToDateTime() : (DateTime?)null,
                userIngredient.isFeatured,
                ingredientConfig.signatureState
            );
        }

        /// <summary>
        /// Returns null when there is no special dish config; otherwise the user special dish and
        /// its reward banners are read directly, so they must be present. The category id argument
        /// is fixed at 0, the category comes from the user's categoryId and is null when no
        /// category matches, and a missing order becomes 0.
        /// </summary>
        private SpecialDishModel CreateSpecialDish(SpecialDishConfigDto specialDishConfig, UserSpecialDishDto userSpecialDish, IReadOnlyList<CategoryModel> categories, Dictionary<int, IngredientModel> ingredients, int? specialDishOrder)
        {
            SpecialDishModel specialDish = null;

            if (specialDishConfig != null)
            {
                RewardModel[] rewards = userSpecialDish.rewards.SelectArraySafe(_rewardConverter.Convert);

                var rewardBanners = new SpecialDishRewardBannersModel(_styleUiConverter.ConvertToStyleUiModel(userSpecialDish.rewardBanners.headerRewardBanner),
                    _styleUiConverter.ConvertToStyleUiModel(userSpecialDish.rewardBanners.mainRewardBanner), _styleUiConverter.ConvertToStyleUiModel(userSpecialDish.rewardBanners.kitchenRewardBanner));

                CategoryModel category = categories.FirstOrDefault(c => c.Id == userSpecialDish.categoryId);

                specialDish = new SpecialDishModel
                (
                    specialDishConfig.id,
                    0,
                    specialDishConfig.name,
                    specialDishConfig.description,
                    userSpecialDish.amount,
                    _cookStateTypeConverter.Convert(userSpecialDish),
                    userSpecialDish.wasCooked,
                    userSpecialDish.multipleCookAvailable,
                    specialDishOrder ?? 0,
                    CreatePromo(userSpecialDish.promo),
                    CreateExtraDishReward(userSpecialDish.extraDishReward),
                    DishType.Special,
                    CreateDishIndications(userSpecialDish.indications, ingredients),
                    CreateDishIngredients(specialDishConfig, ingredients),
                    rewards,
                    specialDishConfig.endTime.ToDateTime(),
                    userSpecialDish.isLocked,
                    rewardBanners,
                    category,
                    specialDishConfig.withDonations
                );
            }

            return specialDish;
        }

        /// <summary>
        /// Assigns OrderId by position in the config array, starting at 1: the third configured
        /// category gets 3.
        /// </summary>
        private static IReadOnlyList<CategoryModel> CreateCategoriesList(RestaurantConfigDto restaurantConfig, Dictionary<int, CategoryModel> categories)
        {
            return restaurantConfig.categories.Select((c, index) =>
            {
                CategoryModel category = categories[c.id];
                category.OrderId = index + 1;
                return category;
            }).ToArray();
        }

        /// <summary>
        /// Same 1-based ordering for sets; a null dictionary means the config had no sets.
        /// </summary>
        private static IReadOnlyList<CategorySetModel> CreateCategorySetsList(IReadOnlyList<CategorySetConfigDto> categorySetConfigs,
            Dictionary<int, CategorySetModel> categorySets)
        {
            if (categorySets == null)
            {
                return null;
            }

            return categorySetConfigs.SelectArray((c, index) =>
            {
                CategorySetModel categorySet = categorySets[c.id];
                categorySet.OrderId = index + 1;
                return categorySet;
            });
        }

        /// <summary>
        /// A null promo stays null; otherwise its original rewards are converted and its end time
        /// turned into a DateTime.
        /// </summary>
        private DishPromoModel CreatePromo(DishPromoDto promo)
        {
            if (promo == null)
            {
                return null;
            }

            return new DishPromoModel(promo.originalRewards.SelectArraySafe(_rewardConverter.Convert), promo.endTime.ToDateTime(), promo.percent, promo.ruleId);
        }

        /// <summary>
        /// A null DTO stays null; otherwise only the original credits are carried over.
        /// </summary>
        private static ExtraDishRewardModel CreateExtraDishReward(ExtraDishRewardDto extraDishReward)
        {
            if (extraDishReward == null)
            {
                return null;
            }

            return new ExtraDishRewardModel(extraDishReward.originalCredits);
        }

        /// <summary>
        /// Null when there are no indications or no missing ingredient. Unlike
        /// CreateDishIngredients, this indexes the dictionary directly, so the missing ingredient's
        /// id must be a known ingredient.
        /// </summary>
        private static DishIndicationsModel CreateDishIndications(DishIndicationsDto dishIndications, Dictionary<int, IngredientModel> ingredients)
        {
            MissingIngredientDto missingIngredient = dishIndications?.missingIngredient;

            if (missingIngredient == null)
            {
                return null;
            }

            return new DishIndicationsModel(new MissingIngredientModel
                (new DishIngredientModel(ingredients[missingIngredient.ingredient.id], missingIngredient.ingredient.amountToCook), missingIngredient.missingAmount));
        }

        /// <summary>
        /// Dish ingredient entries whose id has no ingredient model are skipped, not reported.
        /// </summary>
        private static IReadOnlyList<DishIngredientModel> CreateDishIngredients(DishConfigDto dishConfig, Dictionary<int, IngredientModel> ingredients)
        {
            return dishConfig.ingredients.Where(x => ingredients.ContainsKey(x.id)).Select(x => new DishIngredientModel(ingredients[x.id], x.amountToCook)).ToArray();
        }

        /// <summary>
        /// A null recompletion DTO gives a null model.
        /// </summary>
        private static RestaurantRecompletionModel CreateRecompletionModel(RestaurantRecompletionDto recompletion)
        {
            if (recompletion == null)
            {
                return null;
            }

            return new RestaurantRecompletionModel(
                recompletion.currentRound,
                recompletion.creditsEarned,
                recompletion.creditsTarget,
                recompletion.isCompleted);
        }

        /// <summary>
        /// Null when there is no stamp card list, when no entry matches, or when there is no
        /// current special dish, since then the id comparison never matches.
        /// </summary>
        private int? GetSpecialDishOrder(ChefSpecialDishDto[] specialDishesForStampCard, UserSpecialDishDto currentSpecialDish)
        {
            if (specialDishesForStampCard == null)
            {
                return null;
            }

            return specialDishesForStampCard.FirstOrDefault(x => x.id == currentSpecialDish?.id)?.order;
        }
    }
}

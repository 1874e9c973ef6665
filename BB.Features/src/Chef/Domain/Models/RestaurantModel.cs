/*
 * A restaurant with its categories, dishes, ingredients and rewards, plus tutorial lookups and
 * tooltip prompts. The constructor sets only scalar state and derives the header type. Categories,
 * CategorySets, PantryIngredients and the All* lookups are public fields assigned afterwards, so
 * LatestUnlockedCategory, the Last* properties and the tutorial lookups work only once they are
 * filled. Each tooltip prompt pairs a requested flag fixed at construction with a shown flag set
 * later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Popup.Main;
using BB.Features.Chef.Popup.Main.Headers;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.Chef.Domain.Models
{
    internal class RestaurantModel
    {
        public readonly int Id;
        public readonly string Name;
        public readonly bool IsCompleted;
        public readonly ChefHeaderType HeaderState;
        public readonly int CompletionProgress;
        public readonly RestaurantRecompletionModel RecompletionModel;
        public readonly DateTime EndTime;
        public readonly SpecialDishModel SpecialDish;
        public readonly IReadOnlyList<RewardModel> Rewards;

        public readonly bool ProgressHasChanged;
        
        public IReadOnlyList<CategoryModel> Categories;
        public IReadOnlyList<CategorySetModel> CategorySets;
        public IReadOnlyList<IngredientModel> PantryIngredients;
        
        /// <summary>
        /// The lookups start as empty dictionaries, not null, so a read before assignment finds
        /// nothing or throws a missing-key error rather than a NullReferenceException.
        /// </summary>
        public IReadOnlyDictionary<int, IngredientModel> AllIngredients = new Dictionary<int, IngredientModel>();
        public IReadOnlyDictionary<int, CategoryModel> AllCategories = new Dictionary<int, CategoryModel>();
        public IReadOnlyDictionary<int, CategorySetModel> AllCategorySets = new Dictionary<int, CategorySetModel>();
        public IReadOnlyDictionary<int, DishModel> AllDishes = new Dictionary<int, DishModel>();

        private readonly int _latestUnlockedCategoryId;

        public RestaurantModel(int id, string name, bool isCompleted, ChefCompletionState completionState, int completionProgress,
            DateTime endTime, int latestUnlockedCategoryId, IReadOnlyList<RewardModel> rewards, SpecialDishModel specialDish, bool multipleCookTooltipShowRequested, bool specialDishFirstClickTooltipShowRequested,
            bool isSpecialDishCharactersEnabled, RestaurantRecompletionModel recompletionModel = null, 
            bool progressHasChanged = false)
        {
            Id = id;
            Name = name;
            IsCompleted = isCompleted;
            // Mapping here means an unsupported completion state throws InvalidOperationException
            // during construction, not on some later read.
            HeaderState = ToHeaderState(completionState);
            CompletionProgress = completionProgress;
            EndTime = endTime;
            SpecialDish = specialDish;
            RecompletionModel = recompletionModel;
            _latestUnlockedCategoryId = latestUnlockedCategoryId;
            Rewards = rewards;
            ProgressHasChanged = progressHasChanged;
            MultipleCookTooltipShowRequested = multipleCookTooltipShowRequested;
            SpecialDishAfterTutorialTooltipShowRequested = specialDishFirstClickTooltipShowRequested;
            IsSpecialDishCharactersEnabled = isSpecialDishCharactersEnabled;
        }

        /// <summary>
        /// Looks up the stored id in AllCategories, so a missing id throws KeyNotFoundException, as
        /// it does while the dictionary is still the empty default.
        /// </summary>
        public CategoryModel LatestUnlockedCategory => AllCategories[_latestUnlockedCategoryId];
        /// <summary>
        /// LINQ Last with a predicate returns the final match in Categories order and throws
        /// InvalidOperationException when nothing matches; for example, a restaurant with no secret
        /// category throws on LastSecretCategory.
        /// </summary>
        public CategoryModel LastRegularCategory => Categories.Last(c => c.IsSecret == false);
        public CategoryModel LastSecretCategory => Categories.Last(c => c.IsSecret);

        /// <summary>
        /// Same rule: throws if no category is completed yet.
        /// </summary>
        public CategoryModel LastCompletedCategory => Categories.Last(c => c.IsCompleted);

        /// <summary>
        /// Available when a special dish exists and has not expired; its Locked flag is not checked
        /// here.
        /// </summary>
        public bool IsSpecialDishAvailable => (SpecialDish != null) && (!SpecialDish.Expired);

        public bool HasNewIngredients()
        {
            // Scans AllIngredients rather than PantryIngredients, so any known ingredient marked
            // new counts.
            return AllIngredients.Values.Any(i => i.IsNew);
        }

        public CategoryModel GetDisplayCategoryForDish(DishModel dish)
        {
            // Falls back to the latest unlocked category when the dish is null or not yet linked
            // to a category.
            return (dish?.Category) ?? LatestUnlockedCategory;
        }

        /// <summary>
        /// The tutorial lookups look only at the first category: Categories[0] throws on an empty
        /// list, and First throws when no dish there qualifies.
        /// </summary>
        public DishModel GetDishWithTradableIngredientForTutorial()
        {
            return Categories[0].Dishes.First(dish => dish.HasTradableIngredients);
        }

        public DishModel GetDishWithGardenIngredientForTutorial()
        {
            return Categories[0].Dishes.First(dish => dish.HasGardenIngredients);
        }

        public DishModel GetDishForTutorialCooking()
        {
            // Takes the first dish of the first category without checking its cook state.
            return Categories[0].Dishes[0];
        }

        /// <summary>
        /// Requested flags come from the constructor and never change. Shown flags have a public
        /// setter but a private getter, so outside code can mark a tooltip shown, but only the
        /// Should... properties read the flag back.
        /// </summary>
        private bool MultipleCookTooltipShowRequested { get; }
        public bool MultipleCookTooltipShown { private get; set; }

        /// <summary>
        /// True only if the constructor requested the tooltip and MultipleCookTooltipShown is still
        /// unset; ShouldShowSpecialDishAfterTutorialTooltip follows the same pattern.
        /// </summary>
        public bool ShouldShowMultipleCookTooltip => MultipleCookTooltipShowRequested && !MultipleCookTooltipShown;

        private bool SpecialDishAfterTutorialTooltipShowRequested { get; }

        public bool SpecialDishAfterTutorialTooltipShown { private get; set; }

        public bool ShouldShowSpecialDishAfterTutorialTooltip => SpecialDishAfterTutorialTooltipShowRequested && !SpecialDishAfterTutorialTooltipShown;
        public bool IsSpecialDishCharactersEnabled { get; }

        /// <summary>
        /// Regular maps to the regular header, and both cook-off states map to the challenge
        /// header; any other state throws.
        /// </summary>
        private static ChefHeaderType ToHeaderState(ChefCompletionState completionState)
        {
            switch (completionState)
            {
                case ChefCompletionState.Regular:
                {
                    return ChefHeaderType.Regular;
                }

                case ChefCompletionState.CookOffEggHunt:
                case ChefCompletionState.CookOffSkiing:
                {                        
                    return ChefHeaderType.CookOffChallenge;
                }
                default:
                    throw new InvalidOperationException($"Can't provide header for completion state {completionState}");
            }
        }
    }
}

/*
 * A dish with its ingredients, rewards, cook state and optional promo and extra reward, plus
 * checks derived from them. Most fields are fixed at construction, but Category is a public field
 * set afterwards to link the dish back to its category. IsLastNotCookedDishInCategory depends on
 * that link, and SpecialDishModel overrides that check.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Domain.Models
{
    internal class DishModel
    {
        public readonly int Id;
        public readonly int CategoryId;
        public readonly string Name;
        public readonly string Description;
        public readonly int Amount;
        public readonly bool WasCooked;
        public readonly bool IsMultipleCookAvailable;
        public readonly int OrderId;
        public readonly DishType Type;
        public readonly DishPromoModel Promo;
        public readonly ExtraDishRewardModel ExtraDishReward;
        public readonly CookStateType CookState;
        public readonly DishIndicationsModel Indications;
        public readonly IReadOnlyList<DishIngredientModel> Ingredients;
        public readonly IReadOnlyList<RewardModel> Rewards;
        
        /// <summary>
        /// The constructor does not set this, so it stays null until assigned; reading
        /// IsLastNotCookedDishInCategory on an uncooked dish before then throws
        /// NullReferenceException.
        /// </summary>
        public CategoryModel Category;

        public DishModel(int id, int categoryId, string name, string description, int amount,
            CookStateType cookState, bool wasCooked, bool isMultipleCookAvailable, int orderId, DishPromoModel promo, ExtraDishRewardModel extraDishReward, DishType type, DishIndicationsModel indications, IReadOnlyList<DishIngredientModel> ingredients,
            IReadOnlyList<RewardModel> rewards)
        {
            Id = id;
            CategoryId = categoryId;
            Name = name;
            Description = description;
            Amount = amount;
            CookState = cookState;
            WasCooked = wasCooked;
            IsMultipleCookAvailable = isMultipleCookAvailable;
            OrderId = orderId;
            Promo = promo;
            ExtraDishReward = extraDishReward;
            Type = type;
            Indications = indications;
            Ingredients = ingredients;
            Rewards = rewards;
        }

        /// <summary>
        /// Both ready states count here; FirstTimeReadyToCook below picks out only the first-time
        /// state.
        /// </summary>
        public bool ReadyToCook => (CookState == CookStateType.ReadyToCook) || (CookState == CookStateType.ReadyToCookFirstTime);

        /// <summary>
        /// Each of these three checks is true if any ingredient has the flag, and false when the
        /// ingredient list is empty.
        /// </summary>
        public bool HasGardenIngredients => Ingredients.Any(dishIngredient => dishIngredient.Ingredient.IsGarden);

        public bool HasFeaturedIngredients => Ingredients.Any(dishIngredient => dishIngredient.Ingredient.IsFeatured);

        public bool HasTradableIngredients => Ingredients.Any(dishIngredient => dishIngredient.Ingredient.IsTradable);

        /// <summary>
        /// True only for an uncooked dish whose other dishes in the category are all cooked.
        /// Example: in a category with dishes A, B and C where B and C are cooked, A gives true and
        /// B gives false. An uncooked dish alone in its category also gives true, because All over
        /// an empty sequence is true. A cooked dish always gives false.
        /// </summary>
        public virtual bool IsLastNotCookedDishInCategory
        {
            get
            {
                if (!WasCooked)
                {
                    return
                        Category.Dishes.Where(d => d != this).All(d => d.WasCooked);
                }

                return false;
            }
        }

        public bool FirstTimeReadyToCook => CookState == CookStateType.ReadyToCookFirstTime;
    }
}

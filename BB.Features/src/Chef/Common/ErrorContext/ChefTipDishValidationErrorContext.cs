/*
 * Records a failed dish check for a chef tip: the tip type as text, the chef id, and which stage
 * failed, through two factories.
 */
using Ioc;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Chef.Popup.Infrastructure.Context;

namespace BB.Features.Chef.Common.ErrorContext
{
    internal class ChefTipDishValidationErrorContext : ChefErrorContextBase
    {
        public readonly string tipType;
        public readonly int chefId;
        public readonly bool dishExists;
        public readonly int dishId;
        public readonly bool missingIngredientsExists;

        /// <summary>
        /// The constructor is private, so callers must go through the two factories, which keep the
        /// flag combinations consistent.
        /// </summary>
        private ChefTipDishValidationErrorContext(ChefDishTipType tipType, int chefId, bool dishExists, int dishId, bool missingIngredientsExists)
        {
            this.tipType = tipType.ToString();
            this.chefId = chefId;
            this.dishExists = dishExists;
            this.dishId = dishId;
            this.missingIngredientsExists = missingIngredientsExists;
        }

        public static ChefTipDishValidationErrorContext CreateWithoutDish(ChefDishTipType tipType, int chefId)
        {
            // No dish was found, so dishExists is false and dishId is stored as 0 meaning "none",
            // not a real dish.
            return new ChefTipDishValidationErrorContext(tipType, chefId, false, 0, false);
        }

        public static ChefTipDishValidationErrorContext CreateWithoutMissingIngredients(ChefDishTipType tipType, int chefId, int dishId)
        {
            // A dish was found but its missing ingredients were not, so dishExists is true and
            // missingIngredientsExists is false.
            return new ChefTipDishValidationErrorContext(tipType, chefId, true, dishId, false);
        }
    }
}

/*
 * Type checks that tell special dishes apart from regular DishModel instances.
 */
namespace BB.Features.Chef.Domain.Models
{
    internal static class ModelExtensions
    {
        /// <summary>
        /// True exactly when the dish is a SpecialDishModel; a null dish gives false instead of
        /// throwing.
        /// </summary>
        public static bool IsSpecial(this DishModel dish)
        {
            return dish as SpecialDishModel != null;
        }

        /// <summary>
        /// Null and non-special dishes give false; otherwise the result is the special dish's
        /// WithDonations flag.
        /// </summary>
        public static bool IsSpecialWithDonations(this DishModel dish)
        {
            var specialDish = dish as SpecialDishModel;
            return specialDish != null && specialDish.WithDonations;
        }
    }
}

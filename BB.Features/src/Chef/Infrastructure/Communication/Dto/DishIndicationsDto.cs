/*
 * Dish indications, holding only the missing-ingredient record.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class DishIndicationsDto
    {
        public MissingIngredientDto missingIngredient;
    }
}

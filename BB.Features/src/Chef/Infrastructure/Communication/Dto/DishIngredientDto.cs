/*
 * Ingredient of a dish: ingredient id and the amount required to cook.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class DishIngredientDto
    {
        public int id;
        public int amountToCook;
    }
}

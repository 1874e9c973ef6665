/*
 * A dish ingredient together with how much of it is missing.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class MissingIngredientDto
    {
        public DishIngredientDto ingredient;
        public int missingAmount;
    }
}

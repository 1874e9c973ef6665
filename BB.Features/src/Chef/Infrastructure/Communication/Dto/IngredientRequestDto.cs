/*
 * Ingredient id and amount pair, used in request lists such as pantry-pass collection.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class IngredientRequestDto
    {
        public int ingredientId;
        public int amount;
    }
}

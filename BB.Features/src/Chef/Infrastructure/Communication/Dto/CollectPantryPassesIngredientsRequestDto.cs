/*
 * Request to collect pantry-pass ingredients, listing each ingredient id with an amount.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class CollectPantryPassesIngredientsRequestDto : ChefRequestDtoBase
    {
        public IngredientRequestDto[] ingredients;
    }
}

/*
 * Request body with a pantry pass id and an array of ingredient entries, added to the base chef
 * request fields.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class CollectPantryPassIngredientsRequestDto : ChefRequestDtoBase
    {
        public string pantryPassId;
        public IngredientRequestDto[] ingredients;
    }
}

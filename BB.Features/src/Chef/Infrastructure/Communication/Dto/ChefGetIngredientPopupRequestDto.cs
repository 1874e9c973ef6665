/*
 * Ingredient popup request for a single ingredient id.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefGetIngredientPopupRequestDto : ChefRequestDtoBase
    {
        public int ingredientId;
    }
}

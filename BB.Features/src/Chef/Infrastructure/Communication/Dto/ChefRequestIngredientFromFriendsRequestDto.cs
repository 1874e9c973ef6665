/*
 * Request asking friends, listed by id, for one ingredient.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefRequestIngredientFromFriendsRequestDto : ChefRequestDtoBase
    {
        public int ingredientId;
        public string[] friendsIds;
    }
}

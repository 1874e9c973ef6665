/*
 * Request to send one ingredient to several friends by id, with a platform code and a message.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefSendIngredientToFriendsRequestDto : ChefRequestDtoBase
    {
        public int ingredientId;
        public string[] friendsIds;
        public int platform;
        public string message;
    }
}

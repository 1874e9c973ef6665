
/*
 * Ingredient request count for a restaurant, plus whether sending is available.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefGetIngredientRequestsCountResponseDto
    {
        public int restaurantId;
        public int requestsCount;
        public bool isIngredientSendAvailable;
    }
}

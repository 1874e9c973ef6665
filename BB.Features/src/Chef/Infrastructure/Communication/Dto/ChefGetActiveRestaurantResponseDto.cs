
/*
 * Active restaurant reply; restaurantId is nullable, so it can be absent.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefGetActiveRestaurantResponseDto
    {
        public int? restaurantId;
    }
}

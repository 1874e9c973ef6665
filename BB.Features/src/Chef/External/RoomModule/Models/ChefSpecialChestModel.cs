/*
 * Immutable model of a special chest that holds only the id of the restaurant it belongs to.
 */
namespace BB.Features.Chef.External.RoomModule.Models
{
    public class ChefSpecialChestModel
    {
        public readonly int RestaurantId;

        public ChefSpecialChestModel(int restaurantId)
        {
            RestaurantId = restaurantId;
        }
    }
}

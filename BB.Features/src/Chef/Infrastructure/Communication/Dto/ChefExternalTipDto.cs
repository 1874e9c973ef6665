/*
 * Tip record: a type string, restaurant and tier ids, a show duration in milliseconds, and dish
 * and mission detail.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    public class ChefExternalTipDto
    {
        public string type;
        public int restaurantId;
        public int chefTierId;
        public int showDurationMs;
        public ChefTipDishDto dish;
        public ChefTipMissionDto mission;
    }
}

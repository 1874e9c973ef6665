/*
 * Garden watering timers, all as raw long times, plus a promo that has its own cooldown and expiry
 * time.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto.Garden
{
    internal class ChefGardenWateringDto
    {
        public long nextWateringTime;
        public long autoWateringEndTime;
        public long autoWateringTurnOnTime;
        public long doubleWateringEndTime;
        public ChefGardenWateringPromoDto promo;
    }

    internal class ChefGardenWateringPromoDto
    {
        public int wateringCoolDown;
        public long expiredTime;
    }
}

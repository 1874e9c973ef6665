/*
 * Holds daily bonus credits and coins, the next date as a long, a state string and loot tooltip
 * data.
 */
using BB.Features.LootInformation.Dtos;

namespace BB.Features.Communication.User.Dto
{
    public class DailyBonusDto
    {
        public int credits_daily;
        public int coins_daily;
        public long next_date;
        public string daily_bonus_state;
        public LootInfoTooltipDto loot_info;
    }
}

/*
 * Picks the credits or coins column of the daily bonus info table. Credits is the default zero
 * value.
 */
namespace BB.Features.DailyBonus.Models
{
    public enum DailyBonusInfoColumnType
    {
        Credits,
        Coins
    }
}

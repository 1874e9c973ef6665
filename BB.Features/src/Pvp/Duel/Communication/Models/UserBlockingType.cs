/*
 * Lists the reasons user input can be blocked. BadDaubLimitReached is value 0, so an unset value
 * reads as it.
 */
namespace BB.Features.Pvp.Duel.Communication.Models
{
    internal enum UserBlockingType
    {
        BadDaubLimitReached,
        BadBingo,
        FogPowerup
    }
}

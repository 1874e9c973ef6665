/*
 * Five reward kinds, numbered from Coins as 0 to Chests as 4.
 */
namespace BB.Features.LevelUp.Models
{
    public enum LevelUpPopupReward
    {
        Coins,
        Credits,
        Powerups,
        StatusPoints,
        Chests,
    }
}

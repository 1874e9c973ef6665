/*
 * Kinds of Gems mini-game card. Values start at 1, so a default zero value matches no member.
 */
namespace BB.Bingo.RoomModules.GemsCards.Common.Models
{
    public enum GemsMinigameCardType
    {
        Regular = 1,
        Promo = 2
    }
}

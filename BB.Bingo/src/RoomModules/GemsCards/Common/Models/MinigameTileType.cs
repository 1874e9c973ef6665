/*
 * Kinds of mini-game tile with explicit values 0 to 3; the default, zero, is Ordinal.
 */
namespace BB.Bingo.RoomModules.GemsCards.Common.Models
{
    public enum MinigameTileType
    {
        Ordinal = 0,
        Super = 1,
        Gem = 2,
        Chest = 3
    }
}

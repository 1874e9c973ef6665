/*
 * Big-win tiers, numbered from None at 0, then BigWin at 3.
 */
namespace BB.Bingo.RoomModules.BigWin.Common.Models
{
    public enum BigWinType
    {
        None = 0,
        BigWin = 3,
        EpicWin = 4,
        GloriousWin = 5,
        RoyalWin = 6
    }
}

/*
 * Lists the reels error reasons; only symbol loading failure is defined.
 */
namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Reels
{
    public enum ReelsErrorReason
    {
        LoadSymbolsError
    }
}

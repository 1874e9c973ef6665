/*
 * Overlay kinds; BingoRoom is 0, which makes it the default value.
 */
namespace BB.Bingo.RoomModules.Tutorial.Common
{
    public enum OverlayType
    {
        BingoRoom,
        Bff
    }
}

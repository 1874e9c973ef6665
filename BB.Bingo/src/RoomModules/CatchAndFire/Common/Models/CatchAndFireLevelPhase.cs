/*
 * Lists the two phases a level can be in.
 */
namespace BB.Bingo.RoomModules.CatchAndFire.Common.Models
{
    internal enum CatchAndFireLevelPhase
    {
        Path,
        Final,
    }
}

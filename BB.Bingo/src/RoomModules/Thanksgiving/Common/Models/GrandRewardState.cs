/*
 * Grand reward state for the Thanksgiving module: not finished or finished.
 */
namespace BB.Bingo.RoomModules.Thanksgiving.Common.Models
{
    public enum GrandRewardState
    {
        NotFinish,
        Finish,
    }
}

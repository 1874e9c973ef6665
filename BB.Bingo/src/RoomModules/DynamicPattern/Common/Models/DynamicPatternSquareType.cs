/*
 * Map square kinds; implicit values run from Start 0 to Road 6.
 */
namespace BB.Bingo.RoomModules.DynamicPattern.Common.Models
{
    internal enum DynamicPatternSquareType
    {
        Start,
        Finish,
        Spawn,
        Reward,
        Blocker,
        Free,
        Road
    }
}

/*
 * Gives each minion action kind an explicit number; no member takes 0, 1 or 6.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Models
{
    public enum MinionsActionType
    {
        Daub = 2,
        Move = 3,
        Tease = 4,
        Die = 5,
        Collect = 7,
        Reward = 8,
        Teleport = 9,
    }
}

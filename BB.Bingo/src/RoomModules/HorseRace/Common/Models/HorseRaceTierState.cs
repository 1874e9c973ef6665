/*
 * Tier states with Completed as 0, so an unset value reads as Completed.
 */
namespace BB.Bingo.RoomModules.HorseRace.Common.Models
{
    enum HorseRaceTierState
    {
        Completed = 0,
        Active = 1,
        Locked = 2
    }
}

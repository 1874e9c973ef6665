/*
 * Tier progress states with explicit values 0, 1 and 2, running from Locked to Completed.
 */
namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    public enum WomenSoccerTierState
    {
        Locked = 0,
        InProgress = 1,
        Completed = 2,
    }
}

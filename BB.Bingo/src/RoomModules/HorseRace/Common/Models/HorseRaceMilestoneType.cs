namespace BB.Bingo.RoomModules.HorseRace.Common.Models
{
    /// <summary>
    /// Undefined is 0, so a missing or unknown value falls there rather than into a real size.
    /// </summary>
    enum HorseRaceMilestoneType
    {
        Undefined = 0,
        Small = 1,
        Medium = 2,
        Big = 3,
        Finish = 4,
        // The milestone views' names for the first and last mode they show (mode1..mode3).
        Start = Small,
        Tier_2 = Big,
        // The summary's completed milestone kinds: kinds of their own.
        Skip = 5,
        Reroll = 6,
        Choice = 7
    }
}

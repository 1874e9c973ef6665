/*
 * Round badge priorities numbered by declaration order from Default at 0 to ObstacleTrail at 17.
 * BingoProgressive is pinned at 1501, so it compares above every other member.
 */
namespace BB.Bingo.Room.Common.PriorityService.PrioritySets
{
    internal enum RoundBadgePriority
    {
        Default,
        CommunalSymbol,
        DaubByColor,
        Gems,
        Pyramid,
        Doors,
        Hos,
        Hammer,
        DaubOMeter,
        Pirate,
        Lightning,
        HorseRace,
        Bee,
        CatchAndFire,
        WomenSoccer,
        StoryTrail,
        PlainTrail,
        ObstacleTrail,
        // The bingo progressive module controller's round badge.
        BingoProgressive = 1501,
    }
}

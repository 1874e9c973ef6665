namespace BB.Bingo.Room.Common.PriorityService.PrioritySets
{
    /// <summary>
    /// Members declared later compare greater, so reordering changes which animation wins.
    /// </summary>
    internal enum GoodBingoAnimationPriority
    {
        Default,
        Bingo90,
        HorseRace,
        Bee,
        Thanksgiving,
        WomenSoccer,
        DaubAndFill,
        CatchAndFire,
        StoryTrail,
        PlainTrail,
        ObstacleTrail,
        // The bingo progressive round progress bar's good bingo animation.
        BingoProgressive = 1501,
    }
}

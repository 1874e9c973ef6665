namespace BB.Features.Craft.Common.Models
{
    /// <summary>
    /// Kinds of step in the list that the progress determiner returns and the animator plays.
    /// </summary>
    internal enum CraftProgressStepType
    {
        TierProgressed,
        // The craft progress determiner names a tier progress step ProgressChanged.
        ProgressChanged = TierProgressed,
        TierCompleted,
        RoundCompleted,
        NextRoundReached,
        LevelCompleted,
        NextLevelReached
    }
}

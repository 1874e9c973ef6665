namespace BB.Features.Blast.Common.Models
{
    /// <summary>
    /// Pick outcome; Nothing is 0 and is the default value.
    /// </summary>
    public enum BlastPickOutcomeType
    {
        Nothing = 0,
        Reward = 1,
        Blast = 2,
        ExtraPick = 3,
        // The cell component's name for a pick that reveals nothing.
        Empty = Nothing
    }
}

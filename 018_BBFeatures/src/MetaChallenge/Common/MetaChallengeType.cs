namespace BB.Features.MetaChallenge.Common
{
    /// <summary>
    /// Values are implicit, so Elementary is 0 and Dice is 1.
    /// </summary>
    public enum MetaChallengeType
    {
        Elementary,
        Dice
    }
}

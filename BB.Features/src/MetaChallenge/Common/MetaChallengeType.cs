namespace BB.Features.MetaChallenge.Common
{
    /// <summary>
    /// Values are implicit, so Elementary is 0 and Dice is 1.
    /// </summary>
    public enum MetaChallengeType
    {
        Elementary,
        Dice,
        // The names BB.Bingo's MetaChallenge room widgets open the (non-dice) challenge by: the BFF
        // widget (Pass) and the top widget (Challenge).
        Pass = Elementary,
        Challenge = Elementary
    }
}

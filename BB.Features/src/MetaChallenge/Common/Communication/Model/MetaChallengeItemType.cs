namespace BB.Features.MetaChallenge.Common.Communication.Model
{
    /// <summary>
    /// Unknown is 0, the default for an unset item type.
    /// </summary>
    public enum MetaChallengeItemType
    {
        Unknown,
        Normal,
        Big,
        Super,
        Mega,
        // The name BB.Bingo's round summary item icon gives the normal item.
        Medium = Normal
    }
}

namespace BB.Features.Chat.Emoticons
{
    /// <summary>
    /// Whether an emoticon can be used and, if not, the reason.
    /// </summary>
    public enum EmoticonState
    {
        Available     = 0,
        LevelLocked   = 1,
        Purchasable   = 2,
        System        = 3
    }
}

namespace BB.Features.Chat.Models
{
    /// <summary>
    /// Sizes used for emoticon layout.
    /// </summary>
    public enum SmileySize
    {
        Narrow,
        Wide,
        SystemWide,
        LogoWide
    }
}

namespace BB.Features.Chat.Settings
{
    /// <summary>
    /// Chat font sizes; each maps to one of the chat view's message font sizes.
    /// </summary>
    public enum ChatFontSize
    {
        Small,
        Middle,
        Big
    }
}

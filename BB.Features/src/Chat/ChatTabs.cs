namespace BB.Features.Chat
{
    /// <summary>
    /// Tabs of the chat window.
    /// </summary>
    public enum ChatTabs
    {
        Chat,
        Emoticons,
        Settings
    }
}

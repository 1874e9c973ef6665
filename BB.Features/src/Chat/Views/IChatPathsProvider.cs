#nullable enable
namespace BB.Features.Chat.Views
{
    /// <summary>
    /// Asset paths for the chat views.
    /// </summary>
    internal interface IChatPathsProvider
    {
        string GetChatViewPath();
        string GetEmoticonsPanelViewPath();
        string GetEmoticonsPlaceholderPath();
        string GetEmoticonTooltipPath();
        string GetMessagesPanelViewPath();
        string GetUserMedalsPath();
        string GetMessageMenuPath();
        string GetChatSettingsViewPath();
    }
}

namespace BB.Features.Teams.Chat.Models
{
    /// <summary>
    /// A row of the chat table; its runtime type picks the row's template.
    /// </summary>
    public interface ITeamChatTableTemplateModel
    {
    }
}

/*
 * Lists chat channel kinds, with Unknown as the zero default.
 */
namespace BB.Features.Teams.Chat.Models
{
    public enum TeamChatChannelType
    {
        Unknown = 0,
        Communication = 1,
        System = 2, 
        Common = 3
    }
}

/*
 * Extends the chat table template model with a message's posting time as a long, its text and an
 * avatar model.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Features.Teams.Chat.Models
{
    public interface ITeamChatTableMessageTemplateModel : ITeamChatTableTemplateModel
    {
        long PostedAt { get; }

        string Message { get; }

        UserAvatarModel AvatarModel { get; }
    }
}

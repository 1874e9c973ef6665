/*
 * System chat entry for a member action, holding the member's name as its message text along with
 * the member id and action type.
 */
using System;

namespace BB.Features.Teams.Chat.Models
{
    public class TeamChatSystemMessageMemberActionModel : TeamChatSystemMessageModelBase
    {
        public readonly TeamsSystemMessageMemberActionType Type;

        public TeamChatSystemMessageMemberActionModel(string memberName, string messageId, string memberId,
            TeamsSystemMessageMemberActionType type) : base(memberName, messageId)
        {
            Type = type;
            MemberId = memberId;
        }

        public string MemberId { get; }
    }
}

/*
 * Carries a team member's avatar, frame, name, online flag, avatar type and level as fields.
 */
namespace BB.Features.Teams.Common.Communication.Dtos
{
    public class MemberInfoResponse
    {
        public string avatarId;

        public int frameId;

        public string name;

        public bool online;

        public string avatarType;

        public int level;
    }
}

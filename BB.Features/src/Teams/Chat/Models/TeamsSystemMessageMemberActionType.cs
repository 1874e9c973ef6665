/*
 * Lists member actions for system messages; Join is an alias sharing JoinMember's value of zero.
 */
namespace BB.Features.Teams.Chat.Models
{
    public enum TeamsSystemMessageMemberActionType
    {
        JoinMember = 0,
        LeaveMember = 1,
        BecomeTeamLeader = 2,
        Join = JoinMember
    }
}

/*
 * Returns the fixed asset paths of the invite-friends popup, the friend row template and the
 * team-member tooltip. TeamInviteFriendsViewFactory uses these paths to build the views.
 */
using BB.Assets;
using BB.Features.Teams.Common;

namespace BB.Features.Teams.Invite
{
    internal class TeamInviteFriendsPathResolver : TeamsPathResolverBase, ITeamInviteFriendsPathResolver
    {
        public string ResolveTeamInviteFriendsPopupPath()
        {
            return "dynamic/features/teams/team/invite_friends_popup.object";
        }
        
        public string ResolveTeamInviteFriendsTemplatePath()
        {
            return "dynamic/features/teams/team/team_friend_template.object";
        }

        public string ResolveTeamInviteFriendsTeamMemberTooltipPath()
        {
            return "dynamic/features/teams/team/team_member_tooltip.object";
        }
    }
}

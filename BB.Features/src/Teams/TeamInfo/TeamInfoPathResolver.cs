/*
 * Supplies fixed resource paths for the team info popup, the team member template and the
 * leave-team popup.
 */
using BB.Features.Teams.Common;

namespace BB.Features.Teams.TeamInfo
{
    internal class TeamInfoPathResolver : TeamsPathResolverBase, ITeamInfoPathResolver
    {
        public string GetTeamInfoPopupPath() => "dynamic/features/teams/team/team_info_popup.object";
        public string GetTeamMemberTemplatePath() => "dynamic/features/teams/team/team_member_template.object";
        public string GetLeaveTeamPopupPath() => "dynamic/features/teams/team/leave_team_popup.object";
    }
}

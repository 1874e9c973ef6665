/*
 * Asset paths for the team info popup, member row and leave popup.
 */
namespace BB.Features.Teams.TeamInfo
{
    public interface ITeamInfoPathResolver
    {
        string GetTeamInfoPopupPath();
        string GetTeamMemberTemplatePath();
        string GetLeaveTeamPopupPath();
    }
}

/*
 * Asset paths for the team management popup, its pages, config and badge; the logo methods derive
 * a path from a logo id.
 */
namespace BB.Features.Teams.TeamManagement
{
    public interface ITeamManagementPathResolver
    {
        string GetTeamManagementPopupPath();
        string GetTeamProfilePagePath();
        string GetTeamLogoPagePath();
        string GetTeamSettingsPagePath();
        string GetTeamManagementConfigPath();
        string GetTeamLogoTemplateViewPath();
        string GetTeamLogoPath(string logoId);
        string GetTeamBigLogoPath(string logoId);
        string GetTeamBadgePath();
    }
}

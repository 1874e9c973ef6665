/*
 * Maps the team management screens to fixed content paths: the popup base, its three pages, the
 * JSON config, the logo list item and the team badge. It also builds per-logo paths from a logo
 * id.
 */
using BB.Features.Teams.Common;
using BB.Features.Teams.TeamManagement.Views;

namespace BB.Features.Teams.TeamManagement
{
    internal class TeamManagementPathResolver : TeamsPathResolverBase, ITeamManagementPathResolver
    {
        /// <summary>
        /// Root folder for large logos, where each logo has a subfolder named by its id.
        /// </summary>
        private const string BigLogosPath = "dynamic/features/teams/big_logos";

        public string GetTeamManagementPopupPath()
        {
            return "dynamic/features/teams/create_team/create_team_base.object";
        }

        public string GetTeamProfilePagePath()
        {
            return "dynamic/features/teams/create_team/create_team_page_1#.object";
        }

        public string GetTeamLogoPagePath()
        {
            return "dynamic/features/teams/create_team/create_team_page_2#.object";
        }

        public string GetTeamSettingsPagePath()
        {
            return "dynamic/features/teams/create_team/create_team_page_3#.object";
        }

        public string GetTeamManagementConfigPath()
        {
            return "dynamic/features/teams/create_team/create_team.json";
        }

        public string GetTeamLogoTemplateViewPath()
        {
            return "dynamic/features/teams/create_team/logo_item.object";
        }

        /// <summary>
        /// A null or empty id gives an empty string instead of a path. An id "x" becomes
        /// "dynamic/features/teams/logos/x.object".
        /// </summary>
        public string GetTeamLogoPath(string logoId)
        {
            if (string.IsNullOrEmpty(logoId))
                return string.Empty;
            return $"dynamic/features/teams/logos/{logoId}.object";
        }
        /// <summary>
        /// Same empty-id rule as GetTeamLogoPath. An id "x" becomes
        /// "dynamic/features/teams/big_logos/x/team_logo.object".
        /// </summary>
        public string GetTeamBigLogoPath(string logoId)
        {
            if (string.IsNullOrEmpty(logoId))
                return string.Empty;
            return $"{BigLogosPath}/{logoId}/team_logo.object";
        }

        public string GetTeamBadgePath()
        {
            return "dynamic/features/teams/team_icon/teams_button@.object";
        }
    }
}

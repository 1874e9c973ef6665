/*
 * Maps each team home screen asset to a fixed path string, with no input and no state, for the
 * view factories to load. Most paths sit in the home_screen folder. The create team popup lives in
 * its own folder, and the game cycle config is the one JSON file rather than a scene object.
 */
using BB.Features.Teams.Common;

namespace BB.Features.Teams.MainTeamScreen
{
    internal class TeamPopupPathResolver : TeamsPathResolverBase, ITeamPopupPathResolver
    {
        public string GetTeamPopupPath()
        {
            return "dynamic/features/teams/home_screen/team_popup.object";
        }

        public string GetTeamGameCycleMapViewPath()
        {
            return "dynamic/features/teams/home_screen/map.object";
        }

        /// <summary>
        /// Mate icons use the map_member object, while GetTeamGameCyclePlayerIconPath points to
        /// map_user.
        /// </summary>
        public string GetTeamGameCycleMateIconPath()
        {
            return "dynamic/features/teams/home_screen/map_member.object";
        }

        public string GetTeamGameCyclePlayerIconPath()
        {
            return "dynamic/features/teams/home_screen/map_user.object";
        }

        public string GetTeamGameCycleGroupViewPath()
        {
            return "dynamic/features/teams/home_screen/map_group_container.object";
        }

        public string GetTeamGameCycleGroupedMateIconViewPath()
        {
            return "dynamic/features/teams/home_screen/map_group_member.object";
        }

        public string GetTeamGameCycleGroupTooltipPath()
        {
            return "dynamic/features/teams/home_screen/group_tooltip.object";
        }

        public string GetTeamGameCycleMilestoneViewPath()
        {
            return "dynamic/features/teams/home_screen/map_milestone.object";
        }

        /// <summary>
        /// Shares its base name with the mate icon object but ends in .json, so it names a data
        /// file rather than a scene object.
        /// </summary>
        public string GetTeamGameCycleConfigPath()
        {
            return "dynamic/features/teams/home_screen/map_member.json";
        }

        public string GetTeamGameCycleMilestonePointerViewPath()
        {
            return "dynamic/features/teams/home_screen/point.object";
        }

        public string GetCreateTeamResultViewPath()
        {
            return "dynamic/features/teams/create_team_popup/create_popup.object";
        }

        /// <summary>
        /// The two shared goal tooltips use separate objects, and TeamPopupViewFactory loads each
        /// of them as an ISharedGoalInfoTooltip.
        /// </summary>
        public string GetSharedGoalProgressTooltip()
        {
            return "dynamic/features/teams/home_screen/shared_goal_tooltip.object";
        }

        public string GetSharedGoalClaimTooltip()
        {
            return "dynamic/features/teams/home_screen/shared_goal_claim_tooltip.object";
        }
    }
}

/*
 * Builds the teams round summary view's asset path by appending its object file name to a fixed
 * bundle folder.
 */
namespace BB.Bingo.RoomModules.Teams.Common
{
    public class TeamsPathResolver : ITeamsPathResolver
    {
        private const string ResourceBundleId = "dynamic/features/teams/summary";
        
        public string ResolveTeamsStateViewPath()
        {
            return $"{ResourceBundleId}/team_trophies_summary.object";
        }
    }
}

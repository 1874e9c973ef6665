/*
 * Immutable input for a team switch: the current team id, the target team's id and name, and
 * whether the target team is private.
 */
namespace BB.Features.Teams.CommonModules.Switch.Models
{
    internal class SwitchTeamModel
    {
        public readonly string MyTeamId;
        public readonly string NewTeamId;
        public readonly string NewTeamName;
        public readonly bool IsPrivate;

        public SwitchTeamModel(string myTeamId, string newTeamId, string newTeamName, bool isPrivate)
        {
            MyTeamId = myTeamId;
            NewTeamId = newTeamId;
            NewTeamName = newTeamName;
            IsPrivate = isPrivate;
        }
    }
}

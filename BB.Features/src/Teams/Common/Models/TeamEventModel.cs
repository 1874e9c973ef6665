/*
 * Immutable private team event: event id, team name, team avatar id and the PrivateTeamEventType.
 */
namespace BB.Features.Teams.Common.Models
{
    public class TeamEventModel
    {
        public readonly string Id;
        public readonly string TeamName;
        public readonly PrivateTeamEventType EventType;
        public readonly string TeamAvatarId;

        /// <summary>
        /// The name argument is stored as TeamName, not under a field called Name.
        /// </summary>
        public TeamEventModel(string id, string name, PrivateTeamEventType eventType, string teamAvatarId)
        {
            Id = id;
            TeamName = name;
            EventType = eventType;
            TeamAvatarId = teamAvatarId;
        }
    }
}

/*
 * Chat table row for the welcome message, carrying the team name.
 */
namespace BB.Features.Teams.Chat.Models
{
    public class TeamChatWelcomeMessageModel : ITeamChatTableTemplateModel
    {
        public readonly string TeamName;

        public TeamChatWelcomeMessageModel(string teamName)
        {
            TeamName = teamName;
        }
    }
}

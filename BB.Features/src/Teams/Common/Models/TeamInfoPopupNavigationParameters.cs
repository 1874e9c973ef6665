/*
 * Navigation parameters holding the team id for the info popup, built by
 * TeamNavigationModel.CreateInfo.
 */
namespace BB.Features.Teams.Common.Models
{
    public class TeamInfoPopupNavigationParameters : TeamNavigationParameters
    {
        public readonly string TeamId;

        public TeamInfoPopupNavigationParameters(string teamId)
        {
            TeamId = teamId;
        }
    }
}

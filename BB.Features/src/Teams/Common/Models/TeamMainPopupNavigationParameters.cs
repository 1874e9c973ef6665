/*
 * Navigation parameters for the main team popup, holding only the team created popup flag; built
 * by TeamNavigationModel.CreateMain.
 */
namespace BB.Features.Teams.Common.Models
{
    public class TeamMainPopupNavigationParameters : TeamNavigationParameters
    {
        public readonly bool ShowTeamCreatedPopup;

        public TeamMainPopupNavigationParameters(bool showTeamCreatedPopup)
        {
            ShowTeamCreatedPopup = showTeamCreatedPopup;
        }
    }
}

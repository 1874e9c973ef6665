/*
 * The outcome a team notification view returns from ShowAsync.
 */
namespace BB.Features.Teams.Notifications.Models
{
    public enum TeamsNotificationResult
    {
        Close,
        ClaimRewards,
    }
}

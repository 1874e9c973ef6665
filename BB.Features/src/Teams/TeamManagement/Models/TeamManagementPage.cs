/*
 * The three pages of the team management popup.
 */
namespace BB.Features.Teams.TeamManagement.Models
{
    internal enum TeamManagementPage
    {
        Profile,
        Logo,
        Settings,
    }
}

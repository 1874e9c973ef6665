/*
 * Supplies asset paths for the request center popup and its row templates.
 */
namespace BB.Features.Teams.RequestsCenter
{
    public interface ITeamRequestsCenterPathResolver
    {
        string ResolveTeamRequestsCenterPopupPath();
        string ResolveTeamInvitationTemplatePath();
        string ResolveTeamRequestTemplatePath();
    }
}

/*
 * The two tabs of the team request center.
 */
namespace BB.Features.Teams.RequestsCenter.Tabs
{
    public enum TeamRequestsCenterTabs
    {
        Requests,
        Invitations,
    }
}

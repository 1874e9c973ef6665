/*
 * Declares two analytics hooks for the community popup: a side-menu click and a link click.
 */
namespace BB.Features.Community.Analytics
{
    public interface ICommunityPopupAnalytics
    {
        void SideMenuButtonClicked();

        void LinkButtonClicked(string instrumentationId);
    }
}

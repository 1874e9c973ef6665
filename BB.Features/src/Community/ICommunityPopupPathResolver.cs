/*
 * Declares three string lookups for the community popup: the popup, item and config paths.
 */
namespace BB.Features.Community
{
    public interface ICommunityPopupPathResolver
    {
        string ResolveCommunityPopupPath();

        string ResolveCommunityPopupItemPath();

        string ResolveCommunityPopupConfigPath();
    }
}

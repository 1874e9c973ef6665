/*
 * Declares two string-to-string lookups that turn a banner path into an asset URI or into a
 * resolved path.
 */
namespace BB.Features.DailyWheel
{
    public interface IDailyBonusBannerPathResolver
    {
        string ResolveBannerAssetUri(string path);
        string ResolveBannerPath(string path);
    }
}

/*
 * Returns action names unchanged, so events keep their plain action strings.
 */
namespace BB.Features.Albums.Common.Analytics
{
    internal class AsIsAlbumAnalyticsActionModifier : IAlbumAnalyticsActionModifier
    {
        public string Modify(string action)
        {
            return action;
        }
    }
}

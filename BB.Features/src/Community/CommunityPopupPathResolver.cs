/*
 * Builds the community popup's asset paths, all under one bundle folder: the popup object, the
 * per-item object and the JSON config.
 */
namespace BB.Features.Community
{
    internal class CommunityPopupPathResolver : ICommunityPopupPathResolver
    {
        private const string BundleId = "dynamic/features/popups/community";

        public string ResolveCommunityPopupPath() => $"{BundleId}/popup.object";

        public string ResolveCommunityPopupItemPath() => $"{BundleId}/item.object";

        public string ResolveCommunityPopupConfigPath() => $"{BundleId}/config.json";
    }
}

/*
 * Builds the asset paths of three popup variants, plain, with a close-date banner, and
 * feature-removed, by appending a file name to one shared bundle prefix.
 */
namespace BB.Features.BingoPoints
{
    internal class BingoPointsPathResolver : IBingoPointsPathResolver
    {
        private const string BundleId = "dynamic/features/popups/bingo_points/";

        public string ResolvePopupPath()
        {
            return $"{BundleId}bp_popup.object";
        }

        public string ResolvePopupWithCloseBannerPath()
        {
            return $"{BundleId}bp_date_popup.object";
        }

        public string ResolveFeatureClosedPopupPath()
        {
            return $"{BundleId}bp_removed_popup.object";
        }
    }
}

/*
 * Builds the about popup's scene path by appending "/scene.object" to a fixed bundle folder.
 */
namespace BB.Features.About
{
    public class AboutPopupPathResolver : IAboutPopupPathResolver
    {
        private const string BundleId = "dynamic/features/popups/about";

        public string ResolveAboutPopupPath()
        {
            return $"{BundleId}/scene.object";
        }
    }
}

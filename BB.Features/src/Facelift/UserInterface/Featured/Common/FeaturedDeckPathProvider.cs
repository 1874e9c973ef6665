/*
 * Builds the asset paths of the featured menu: each method appends one object file name to the
 * shared bundle folder, giving the popup, the tab button, three card template sizes and the page
 * indicator.
 */
using JetBrains.Annotations;

namespace BB.Features.Facelift.UserInterface.Featured.Common
{
    [UsedImplicitly]
    public class FeaturedDeckPathProvider : IFeaturedDeckPathProvider
    {
        /// <summary>
        /// Changing this folder moves all six returned paths together.
        /// </summary>
        private const string BundleId = "dynamic/hud/fd_screen_facelift/featured_menu_facelift";

        public string GetPopupPath()
        {
            return $"{BundleId}/tabs.object";
        }

        public string GetTabPath()
        {
            return $"{BundleId}/button.object";
        }

        public string GetSmallCardTemplatePath()
        {
            return $"{BundleId}/card_template_small.object";
        }

        public string GetMediumCardTemplatePath()
        {
            return $"{BundleId}/card_template_medium.object";
        }

        public string GetLargeCardTemplatePath()
        {
            return $"{BundleId}/card_template_large.object";
        }

        public string GetPageIndicatorPath()
        {
            return $"{BundleId}/checkboxes.object";
        }
    }
}

/*
 * Builds resource paths for dock views. The per-skin tab button and background paths come from a
 * format string, while the three card template paths are fixed.
 */
namespace BB.Features.FeaturedDocks.Infrastructure
{
    internal class FeaturedDocksPathResolver : IFeaturedDocksPathResolver
    {
        /// <summary>
        /// {0} is the skin name and {1} the file name. For example, skin "blue" gives
        /// dynamic/features/decoration/featured_panel/blue/custom_btn.object.
        /// </summary>
        private const string FeaturedDockTabPathFormat = "dynamic/features/decoration/featured_panel/{0}/{1}";
        private const string TabPanelButtonViewPath = "custom_btn.object";
        private const string CardTemplateSmallViewPath = "builtin/hud/featured_menu/card_template_small.object";
        private const string CardTemplateMediumViewPath = "builtin/hud/featured_menu/card_template_medium.object";
        private const string CardTemplateLargeViewPath = "builtin/hud/featured_menu/card_template_large.object";

        public string ResolvePanelButtonViewPath(string skinName)
        {
            return string.Format(FeaturedDockTabPathFormat, skinName, TabPanelButtonViewPath);
        }

        public string ResolvePanelTabViewPath(string skinName)
        {
            // The background file name is written inline rather than taken from a constant. Its
            // "@" is kept literally in the path.
            return string.Format(FeaturedDockTabPathFormat, skinName, @"back@.object");
        }

        public string ResolveCardTemplateSmallViewPath()
        {
            return CardTemplateSmallViewPath;
        }

        public string ResolveCardTemplateMediumViewPath()
        {
            return CardTemplateMediumViewPath;
        }

        public string ResolveCardTemplateLargeViewPath()
        {
            return CardTemplateLargeViewPath;
        }
    }
}

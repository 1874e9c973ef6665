/*
 * Tracks preload progress for one multi-reward component. HasExternalFonts is fixed from the
 * config at construction, and the preloader sets the three flags. IsReady needs the layout and
 * reward views loaded, and fonts either loaded or not needed. For example, with no external fonts
 * and both other flags true, IsReady is true.
 */
using BB.Features.FeaturedSystem.Modules.MultiReward.Components;
using BB.Features.FeaturedSystem.Preloading.Models;

namespace BB.Features.FeaturedSystem.Modules.MultiReward.Preloading
{
    public class PreloadMultiRewardViewComponentModel : PreloadComponentModel
    {
        public readonly MultiRewardViewComponent MultiRewardViewComponent;

        public bool HasExternalFonts { get; }
        public bool ExternalFontsPreloaded { get; set; }
        public bool IsRewardPlaceholderViewPreloaded { get; set; }
        public bool IsRewardViewsPreloaded { get; set; }
        public bool FontsReady => !HasExternalFonts || ExternalFontsPreloaded;
        public override bool IsReady => FontsReady && IsRewardPlaceholderViewPreloaded && IsRewardViewsPreloaded;

        public PreloadMultiRewardViewComponentModel(MultiRewardViewComponent component) : base(component)
        {
            MultiRewardViewComponent = component;
            HasExternalFonts = MultiRewardViewComponent.Config.use_external_fonts;
        }
    }
}

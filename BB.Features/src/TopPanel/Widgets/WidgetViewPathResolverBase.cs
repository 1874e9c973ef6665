/*
 * Builds view and bundle paths for top panel widgets, picking the VIP or regular top panel bundle
 * once at construction. Subclasses supply only the file name, and the same bundle id is reported
 * for prefetching at the HUD checkpoint.
 */
namespace BB.Features.TopPanel.Widgets
{
    using System.Collections.Generic;
    using BB.Features.Resources.Dynamic;
    using BB.Features.VipUi;
    using PackageAttributes;

    public abstract class WidgetViewPathResolverBase : IWidgetViewPathResolver, ICheckpointAssetsPathProvider
    {
        private readonly string _topPanelTypeBundleId;

        protected abstract string GetFeatureViewPath();

        protected WidgetViewPathResolverBase(IVipUiSettings vipUiSettings)
        {
            // Read once, so a later change to the VIP setting does not affect an existing
            // resolver.
            _topPanelTypeBundleId = vipUiSettings.IsVipUiEnabled ? "top_vip" : "top";
        }

        protected string TopPanelBundleId =>
            $"dynamic/hud/{_topPanelTypeBundleId}";

        public Checkpoints Checkpoint => Checkpoints.PrefetchHud;

        public IEnumerable<string> GetBundleIds()
        {
            // One bundle, the same one that GetViewPath points into, so the prefetched bundle
            // holds the widget's view.
            return new List<string> { TopPanelBundleId };
        }

        public string GetViewPath()
        {
            // For example, regular UI with "power.object" gives "dynamic/hud/top/power.object".
            return TopPanelBundleId + "/" + GetFeatureViewPath();
        }
    }
}

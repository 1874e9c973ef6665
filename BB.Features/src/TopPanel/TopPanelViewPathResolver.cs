/*
 * Resolves the top panel's own view path by giving the shared widget resolver the feature-specific
 * file name to append.
 */
namespace BB.Features.TopPanel
{
    using BB.Features.TopPanel.Widgets;
    using BB.Features.VipUi;

    public class TopPanelViewPathResolver : WidgetViewPathResolverBase, ITopPanelViewPathResolver
    {
        public TopPanelViewPathResolver(IVipUiSettings vipUiSettings) : base(vipUiSettings)
        {
        }

        protected override string GetFeatureViewPath()
        {
            // This segment is appended after the top panel bundle id chosen by the base class.
            return "placeholder#.object";
        }
    }
}

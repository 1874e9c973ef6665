/*
 * Resolves the piggy widget's view path by appending its own file name to the shared top panel
 * bundle path.
 */
namespace BB.Features.TopPanel.Widgets.Piggy
{
    using BB.Features.VipUi;

    public class PiggyWidgetViewPathResolver : WidgetViewPathResolverBase, IPiggyWidgetViewPathResolver
    {
        protected override string GetFeatureViewPath()
        {
            // For example, with VIP UI off the base class produces "dynamic/hud/top/piggy.object".
            return "piggy.object";
        }

        public PiggyWidgetViewPathResolver(IVipUiSettings vipUiSettings) : base(vipUiSettings)
        {
        }
    }
}

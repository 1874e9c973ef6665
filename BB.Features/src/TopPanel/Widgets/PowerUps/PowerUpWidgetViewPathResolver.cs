/*
 * Resolves the power-ups widget's view path by appending its own file name to the shared top panel
 * bundle path.
 */
namespace BB.Features.TopPanel.Widgets.PowerUps
{
    using BB.Features.VipUi;

    public class PowerUpWidgetViewPathResolver : WidgetViewPathResolverBase, IPowerUpWidgetViewPathResolver
    {
        public PowerUpWidgetViewPathResolver(IVipUiSettings vipUiSettings) : base(vipUiSettings)
        {
        }

        protected override string GetFeatureViewPath()
        {
            // For example, with VIP UI enabled this resolves to
            // "dynamic/hud/top_vip/power.object".
            return "power.object";
        }
    }
}

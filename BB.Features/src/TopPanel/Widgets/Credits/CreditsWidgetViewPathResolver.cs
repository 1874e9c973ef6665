/*
 * Supplies "credits.object" as the credits widget's feature view path to a base resolver
 * constructed with the VIP UI settings.
 */
namespace BB.Features.TopPanel.Widgets.Credits
{
    using BB.Features.VipUi;

    public class CreditsWidgetViewPathResolver : WidgetViewPathResolverBase, ICreditsWidgetViewPathResolver
    {
        public CreditsWidgetViewPathResolver(IVipUiSettings vipUiSettings) : base(vipUiSettings)
        {
        }

        protected override string GetFeatureViewPath()
        {
            return "credits.object";
        }
    }
}

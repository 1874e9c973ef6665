/*
 * Supplies the one reward widget's feature-specific view path, "rewards.object", to the shared
 * resolver base built with the VIP UI settings.
 */
using BB.Features.VipUi;

namespace BB.Features.TopPanel.Widgets.OneReward
{
    public class OneRewardWidgetViewPathResolver
        : WidgetViewPathResolverBase, IOneRewardWidgetViewPathResolver
    {
        public OneRewardWidgetViewPathResolver(IVipUiSettings vipUiSettings) : base(vipUiSettings)
        {
        }
        
        protected override string GetFeatureViewPath()
        {
            return "rewards.object";
        }
    }
}

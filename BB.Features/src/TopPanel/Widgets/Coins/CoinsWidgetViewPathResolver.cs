/*
 * Supplies the coins widget's feature-specific view path to the shared base resolver, which is
 * built from the VIP UI settings.
 */
using BB.Features.TopPanel.Widgets.Common;
using BB.Features.VipUi;

namespace BB.Features.TopPanel.Widgets.Coins
{
    public class CoinsWidgetViewPathResolver : WidgetViewPathResolverBase, ICoinsWidgetViewPathResolver
    {
      public CoinsWidgetViewPathResolver(IVipUiSettings vipUiSettings) : base(vipUiSettings)
      {
      }
      
      protected override string GetFeatureViewPath()
      {
        return "coins.object";
      }
    }
}

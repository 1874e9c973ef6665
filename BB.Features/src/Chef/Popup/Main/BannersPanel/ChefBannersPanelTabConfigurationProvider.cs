/*
 * Registers a tab configuration in the base provider for each of four banners panel tab types,
 * giving all four the same three flag values.
 */
using BB.Controllers.MultiTab;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    internal class ChefBannersPanelTabConfigurationProvider : TabConfigrationsProviderBase<BannersPanelTabType>
    {
        public ChefBannersPanelTabConfigurationProvider()
        {
            AddConfiguration(BannersPanelTabType.LeaderBoard, new TabConfiguration(true, false, false));
            AddConfiguration(BannersPanelTabType.Slider, new TabConfiguration(true, false, false));
            AddConfiguration(BannersPanelTabType.Garden, new TabConfiguration(true, false, false));
            AddConfiguration(BannersPanelTabType.Mission, new TabConfiguration(true, false, false));
        }
    }
}

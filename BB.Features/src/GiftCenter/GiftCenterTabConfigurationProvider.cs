/*
 * Registers both gift center tabs with caching enabled, and passes this setup to
 * GiftCenterController's base class through its constructor.
 */
using BB.Controllers.MultiTab;

namespace BB.Features.GiftCenter
{
    class GiftCenterTabConfigurationProvider : TabConfigrationsProviderBase<GiftCenterTab>
    {
        public GiftCenterTabConfigurationProvider()
        {
            AddConfiguration(GiftCenterTab.Inbox, new TabConfiguration(isCacheEnabled: true));
            AddConfiguration(GiftCenterTab.SendRequestGift, new TabConfiguration(isCacheEnabled: true));
        }
    }
}

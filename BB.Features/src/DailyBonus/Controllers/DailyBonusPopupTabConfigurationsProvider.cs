/*
 * Registers the four daily bonus tabs, None, Collect, PaidWheel and Wheel, each with the default
 * tab configuration, for the popup controller's base class.
 */
using BB.Controllers.MultiTab;

namespace BB.Features.DailyBonus.Controllers
{
    public class DailyBonusPopupTabConfigurationsProvider :  TabConfigrationsProviderBase<DailyBonusTab>
    {
        public DailyBonusPopupTabConfigurationsProvider()
        {
            AddConfiguration(DailyBonusTab.None, TabConfiguration.Default);
            AddConfiguration(DailyBonusTab.Collect, TabConfiguration.Default);
            AddConfiguration(DailyBonusTab.PaidWheel, TabConfiguration.Default);
            AddConfiguration(DailyBonusTab.Wheel, TabConfiguration.Default);
        }
    }
}

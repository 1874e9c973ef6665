/*
 * Reports two daily bonus analytics events: open clicks and icon switches.
 */
namespace BB.Features.DailyBonus.Analytics
{
    public interface IDailyBonusAnalytics
    {
        void ReportOpenDailyBonusClicked();
        void ReportSwitchDailyBonusIcon();
    }
}

/*
 * Reads the next-bonus-boost level limit and the flag for ignoring TRS status from dynamic config
 * once, in the constructor. Later config changes do not reach this instance.
 */
using DynamicConfig;

namespace BB.Features.DailyWheel
{
    public class DailyWheelSettings : IDailyWheelSettings
    {
        public DailyWheelSettings(IDynamicConfig dynamicConfig)
        {
            MaxLevelToShowNextBonusBoost = dynamicConfig.Get<int>("daily_donus:max_level_to_show_next_bonus_boost");
            IgnoreTrsStatus = dynamicConfig.Get<bool>("temporary:ignore_trs_status_in_dailybonus");
        }

        public int MaxLevelToShowNextBonusBoost { get; }
        public bool IgnoreTrsStatus { get; }
    }
}

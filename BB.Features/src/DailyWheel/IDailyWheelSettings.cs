/*
 * Exposes two read-only settings: an int level limit and a bool flag.
 */
namespace BB.Features.DailyWheel
{
    public interface IDailyWheelSettings
    {
        int MaxLevelToShowNextBonusBoost { get; }
        bool IgnoreTrsStatus { get; }
    }
}

/*
 * Read-only settings: FtueFeatureSettings holds one enabled flag, and FtueFeaturesSettings groups
 * one such entry for Slots and one for DailyTournament, all set once in the constructors with no
 * null checks.
 */
namespace BB.Features.Ftue.Models
{
    public class FtueFeatureSettings
    {
        public readonly bool IsEnabled;

        public FtueFeatureSettings(bool isEnabled)
        {
            IsEnabled = isEnabled;
        }
    }

    public class FtueFeaturesSettings
    {
        public readonly FtueFeatureSettings Slots;
        public readonly FtueFeatureSettings DailyTournament;

        public FtueFeaturesSettings(FtueFeatureSettings slots, FtueFeatureSettings dailyTournament)
        {
            Slots = slots;
            DailyTournament = dailyTournament;
        }
    }
}

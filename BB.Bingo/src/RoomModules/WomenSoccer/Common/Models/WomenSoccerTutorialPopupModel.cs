/*
 * Holds whether the tutorial popup is enabled and its duration in milliseconds.
 */
namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    internal class WomenSoccerTutorialPopupModel
    {
        public readonly bool Enabled;
        public readonly int DurationMs;

        public WomenSoccerTutorialPopupModel(bool enabled, int durationMs)
        {
            Enabled = enabled;
            DurationMs = durationMs;
        }
    }
}

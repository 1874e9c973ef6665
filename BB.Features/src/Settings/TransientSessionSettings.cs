/*
 * Holds per-session flags in memory only; just the bounce-animation flag starts true.
 */
namespace BB.Features.Settings
{
    public class TransientSessionSettings
    {
        public bool IsLoginSuggestionShown { get; set; }

        public bool IsFirstMilestoneFingerShown { get; set; }

        public bool ShowBigWinJackpotInfoButtonBounceAnimation { get; set; } = true;
    }
}

/*
 * Timing settings for one pantry pass tooltip: a show time in milliseconds, two thresholds in
 * seconds and a showing count, all stored exactly as passed, with no range checks.
 */
namespace BB.Features.Chef.Domain.Models
{
    public class ChefPantryPassTooltipConfigModel
    {
        public readonly int ShowingDurationMs;
        public readonly int ShowingThresholdSeconds;
        public readonly int ShowingCount;
        public readonly int EachTimeShowingThresholdSeconds;

        public ChefPantryPassTooltipConfigModel(int showingDurationMs, int showingThresholdSeconds, int showingCount, int eachTimeShowingThresholdSeconds)
        {
            ShowingDurationMs = showingDurationMs;
            ShowingThresholdSeconds = showingThresholdSeconds;
            ShowingCount = showingCount;
            EachTimeShowingThresholdSeconds = eachTimeShowingThresholdSeconds;
        }
    }
}

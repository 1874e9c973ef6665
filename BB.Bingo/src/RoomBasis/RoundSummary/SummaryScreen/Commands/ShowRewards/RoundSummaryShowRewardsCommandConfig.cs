/*
 * Holds fixed timings and a scale for the show-rewards command. All fields are set once at
 * construction, and Default supplies 1000 ms to show rewards, a 100 ms fly delay, a 250 ms fly
 * duration and 0.25 for DecreaseFlyRewardAnimScale.
 */
namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards
{
    internal class RoundSummaryShowRewardsCommandConfig
    {
        public readonly int ShowRewardsDurationMs;
        public readonly int FlyRewardsDelayMs;
        public readonly int FlyRewardsDurationMs;
        public readonly float DecreaseFlyRewardAnimScale;

        public RoundSummaryShowRewardsCommandConfig(
            int showRewardsDurationMs,
            int flyRewardsDelayMs,
            int flyRewardsDurationMs,
            float decreaseFlyRewardAnimScale)
        {
            ShowRewardsDurationMs = showRewardsDurationMs;
            FlyRewardsDelayMs = flyRewardsDelayMs;
            FlyRewardsDurationMs = flyRewardsDurationMs;
            DecreaseFlyRewardAnimScale = decreaseFlyRewardAnimScale;
        }

        public static RoundSummaryShowRewardsCommandConfig Default =
            new RoundSummaryShowRewardsCommandConfig(1000, 100, 250, .25f);
    }
}

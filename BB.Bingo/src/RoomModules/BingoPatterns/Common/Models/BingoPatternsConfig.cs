/*
 * Holds the pattern display settings, with Default as a fallback: 15 patterns per page and a show
 * delay between 500 and 1500 ms. WaysToWinTitle has a {0} placeholder for the number of ways.
 */
namespace BB.Bingo.RoomModules.BingoPatterns.Common.Models
{
    internal class BingoPatternsConfig
    {
        public static readonly BingoPatternsConfig Default = new BingoPatternsConfig
            {
                PatternsAnimationDurationMs = 1000,
                MaxPatternsPerPage = 15,
                ShowPatternsMinDelayMs = 500,
                ShowPatternsMaxDelayMs = 1500,
                OneWayWinTitle = "One Way to Win!",
                WaysToWinTitle = "{0} Ways to Win!"
            };

        public int PatternsAnimationDurationMs;
        public int MaxPatternsPerPage;
        public int ShowPatternsMinDelayMs;
        public int ShowPatternsMaxDelayMs;
        public string OneWayWinTitle;
        public string WaysToWinTitle;
    }
}

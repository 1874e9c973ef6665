/*
 * Ball caller tuning values, with a built-in default set.
 */
namespace BB.Bingo.RoomModules.BallCaller.Common.Models
{
    internal class BallCallerConfig
    {
        public int AutoCloseHistoryDelayMs;
        public int MaxBallsAmountInSlider;
        public int BallsHistoryDrawOrder;
        public int BallsAmountInShortSlider;


        /// <summary>
        /// A single shared instance with writable fields, so any change made to it is seen by every
        /// user of Default.
        /// </summary>
        public static readonly BallCallerConfig Default = new BallCallerConfig
        {
            AutoCloseHistoryDelayMs = 5000,
            MaxBallsAmountInSlider = 8,
            BallsHistoryDrawOrder = 10,
            BallsAmountInShortSlider = 4
        };
    }
}

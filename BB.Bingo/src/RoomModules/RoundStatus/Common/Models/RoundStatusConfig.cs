namespace BB.Bingo.RoomModules.RoundStatus.Common.Models
{
    internal class RoundStatusConfig
    {
        /// <summary>
        /// Used when no config is loaded: the bar shows up to line_3.
        /// </summary>
        public static readonly RoundStatusConfig Default = new()
        {
            MaxBingoLines = 3
        };

        /// <summary>
        /// The highest bingo pattern line the status bar moves to.
        /// </summary>
        public int MaxBingoLines;
    }
}

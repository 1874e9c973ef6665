namespace BB.Bingo.RoomModules.HighlightWinningPattern.Common.Models
{
    /// <summary>
    /// Holds the wait, in milliseconds, before each highlight cycle on a card.
    /// </summary>
    internal class HighlightWinningPatternsConfigModel
    {
        public readonly int WinningPatternTimeoutMs;

        public HighlightWinningPatternsConfigModel(int winningPatternTimeoutMs)
        {
            WinningPatternTimeoutMs = winningPatternTimeoutMs;
        }
    }
}

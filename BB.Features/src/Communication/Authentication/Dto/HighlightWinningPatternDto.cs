/*
 * Wraps a config holding a single int timeout for highlighting a winning pattern, whose name gives
 * milliseconds.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class HighlightWinningPatternDto
    {
        public HighlightWinningPatternConfigDto config;
    }

    public class HighlightWinningPatternConfigDto
    {
        public int winningPatternTimeoutMs;
    }
}

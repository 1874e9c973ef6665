/*
 * Analytics contract that reports one highlighted winning pattern impression with its name and
 * highlight count.
 */
namespace BB.Bingo.RoomModules.HighlightWinningPattern.Common.Communication.Analytics
{
    interface IHighlightWinningPatternAnalytics
    {
        void SendHighlightWinningPatternImpression(string patternName, int highlightCount);
    }
}

/*
 * Declares an internal report that a save-up game was opened, tagged with its SaveUpGameSource.
 */
namespace BB.Features.SaveUpGame.Analytics
{
    internal interface ISaveUpAnalytics
    {
        void ReportOpenGame(SaveUpGameSource source);
    }
}

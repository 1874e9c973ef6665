/*
 * Reports Blast analytics events: going back to bingo, getting more nets, skipping the tutorial,
 * and opening the game from a SaveUpGameSource.
 */
using BB.Features.SaveUpGame;

namespace BB.Features.Blast.Common.Communication.Analytics
{
    internal interface IBlastAnalytics
    {
        void ReportBackToBingo();
        void ReportGetMoreNets();
        void ReportSkipTutorial();
        void ReportOpenGame(SaveUpGameSource source);
    }
}

/*
 * Analytics reporting calls for scratch cards: opening with a source, closing, opening and closing
 * the rules, and turning flash scratch on or off.
 */
using BB.Features.SaveUpGame;

namespace BB.Features.ScratchCards.Analytics
{
    internal interface IScratchCardsAnalytics
    {
        void ReportOpen(SaveUpGameSource source);

        void ReportOpenRules();

        void ReportClose();

        void ReportCloseRules();

        void ReportToggleFlashScratch(bool isTurnOn);
    }
}

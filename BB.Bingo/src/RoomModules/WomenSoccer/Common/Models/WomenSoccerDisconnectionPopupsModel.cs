/*
 * Holds two display durations in milliseconds, one for the entry popup and one for the summary
 * popup. Both are fixed at construction and not range-checked.
 */
namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    internal class WomenSoccerDisconnectionPopupsModel
    {
        // ReSharper disable once UnassignedField.Global
        public readonly int EntryPopupDurationMs;

        // ReSharper disable once UnassignedField.Global
        public readonly int SummaryPopupDurationMs;

        public WomenSoccerDisconnectionPopupsModel(int entryPopupDurationMs, int summaryPopupDurationMs)
        {
            EntryPopupDurationMs = entryPopupDurationMs;
            SummaryPopupDurationMs = summaryPopupDurationMs;
        }
    }
}

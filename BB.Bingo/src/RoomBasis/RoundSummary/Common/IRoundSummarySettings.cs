/*
 * Exposes whether round summary sharing is enabled.
 */
namespace BB.Bingo.RoomBasis.RoundSummary.Common
{
    public interface IRoundSummarySettings
    {
        bool SharingEnabled { get; }
    }
}

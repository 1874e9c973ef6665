/*
 * Lists four background styles; default(BackgroundStyleType) is Event, not Default.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.Common {
    public enum BackgroundStyleType {
        Event,
        FreeRound,
        Default,
        FeatureEvent
    }
}

/*
 * Immutable ready-indicator setting: an enabled flag plus a delay in milliseconds, both taken from
 * the DTO.
 */
namespace BB.Bingo.RoomBasis.PowerUps.Common.Models
{
    internal class PowerUpsReadyIndicatorModel
    {
        public readonly bool IsEnabled;
        public readonly int DelayMs;

        public PowerUpsReadyIndicatorModel(bool isEnabled, int delayMs)
        {
            IsEnabled = isEnabled;
            DelayMs = delayMs;
        }
    }
}

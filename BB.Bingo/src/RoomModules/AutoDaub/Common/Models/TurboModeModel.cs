/*
 * Turbo mode settings: whether it is enabled and its ball call delay.
 */
namespace BB.Bingo.RoomModules.AutoDaub.Common.Models
{
    internal class TurboModeModel
    {
        public bool Enabled;
        public int BallCallDelayMs;
    }
}

/*
 * Holds PvP timing settings in milliseconds, and Default gives a 1000 ms hide delay and a 534 ms
 * counter update.
 */
namespace BB.Bingo.RoomModules.Pvp.Common.Models
{
    internal class PvpConfigModel
    {
        public static readonly PvpConfigModel Default = new PvpConfigModel
        {
            DelayBeforeHidingMs = 1000,
            CounterUpdateDurationMs = 534,
        };

        public int DelayBeforeHidingMs;
        public int CounterUpdateDurationMs;
    }
}

/*
 * Fog event for the opponent side; it only passes its millisecond duration on to the shared base.
 */
namespace BB.Features.Pvp.Duel.Modules.Powerups.Events
{
    internal class PvpOpponentFogPowerupRequestedEvent : PvpFogPowerupUsedEvent
    {
        public PvpOpponentFogPowerupRequestedEvent(int durationMs)
            : base(durationMs)
        {
        }
    }
}

/*
 * Fog event for the user side; it only passes its millisecond duration on to the shared base.
 */
namespace BB.Features.Pvp.Duel.Modules.Powerups.Events
{
    internal class PvpUserFogPowerupRequestedEvent : PvpFogPowerupUsedEvent
    {
        public PvpUserFogPowerupRequestedEvent(int durationMs)
            : base(durationMs)
        {
        }
    }
}

/*
 * Powerup bar settings: a maximum value and a fill time per part in milliseconds.
 */
namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    public class PvpPowerupBarDto
    {
        public int maxValue;
        public int timeToFillOnePartMs;
    }
}

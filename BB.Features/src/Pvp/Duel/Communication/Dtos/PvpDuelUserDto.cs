/*
 * Extends PvpUserDto with profile, stats, powerup bar and powerups; these are converted to user
 * models when a duel starts.
 */
using BB.Features.Pvp.Core.Communication.Dtos;

namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    public class PvpDuelUserDto : PvpUserDto
    {
        public PvpUserProfileDto profile;
        public PvpUserStatisticDto stats;
        public PvpPowerupBarDto powerupBar;
        public PvpDuelPowerupDto[] powerUps;
    }
}

/*
 * Lists the powerup kinds. FogOfWar is value 0, so an unset value reads as it.
 */
namespace BB.Features.Pvp.Duel.Modules.Powerups.Models
{
    internal enum PvpPowerupType
    {
        FogOfWar,
        WhackAMole,
        Daub
    }
}

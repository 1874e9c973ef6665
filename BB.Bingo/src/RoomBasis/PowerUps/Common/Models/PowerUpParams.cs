/*
 * Mutable holder for the same four charger settings that BingoPowerupChargerDataModel carries,
 * without its defaults.
 */
using JetBrains.Annotations;

namespace BB.Bingo.RoomBasis.PowerUps.Common.Models
{
    internal class PowerUpParams
    {
        public int CooldownSeconds;
        public int DaubCount;
        public int DaubSuperChargerCount;
        public float SuperChargerCooldownMod;
    }
}

/*
 * General Pirate settings with one timing field; Default is a fallback instance with the shift set
 * to 500 ms.
 */
namespace BB.Bingo.RoomModules.Pirate.Common.Models
{
    public class PirateConfigModel
    {
        public int PowerUpDaubedBarrelFlyOutShiftMs;

        public static readonly PirateConfigModel Default = new PirateConfigModel
        {
            PowerUpDaubedBarrelFlyOutShiftMs = 500
        };
    }
}

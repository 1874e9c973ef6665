/*
 * Powerup entry given as a type string and an integer price.
 */
namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    public class PvpDuelPowerupDto
    {
        public string type;
        public int price;
    }
}

/*
 * Message payload carrying the called balls as one string.
 */
namespace BB.Features.Pvp.Duel.Communication.Models
{
    public class PvpBallsDto
    {
        public string balls;
    }
}

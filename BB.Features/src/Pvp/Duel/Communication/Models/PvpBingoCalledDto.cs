/*
 * Message payload naming, by id, the user who called bingo.
 */
namespace BB.Features.Pvp.Duel.Communication.Models
{
    public class PvpBingoCalledDto
    {
        public string userId;
    }
}

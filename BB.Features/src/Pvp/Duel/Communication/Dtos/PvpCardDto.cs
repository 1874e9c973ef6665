/*
 * A card as received: the owning user id and its squares.
 */
namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    public class PvpCardDto
    {
        public string userId;
        public PvpSquareDto[] squares;
    }
}

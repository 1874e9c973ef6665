/*
 * One group of updated squares within a card update.
 */
namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    public class PvpUpdatedSquaresCollectionDto
    {
        public PvpSquareDto[] squares;
    }
}

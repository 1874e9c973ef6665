/*
 * Square as received: an index, a ball number and a modifier object.
 */
namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    public class PvpSquareDto
    {
        public int index;
        public int ballNumber;
        public PvpSquareModifierDto modifier;
    }
}

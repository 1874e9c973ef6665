/*
 * Square modifier given only as a type string.
 */
namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    public class PvpSquareModifierDto
    {
        public string type;
    }
}

/*
 * Immutable wrapper around a PvpSquareModifier value; ToString returns the enum member's name.
 */
namespace BB.Features.Pvp.Duel.Communication.Models
{
    public class PvpSquareModifierModel
    {
        public readonly PvpSquareModifier Type;

        public PvpSquareModifierModel(PvpSquareModifier type)
        {
            Type = type;
        }

        public override string ToString()
        {
            return Type.ToString();
        }
    }
}

/*
 * A square with a fixed index and ball number and a mutable current and previous modifier; the
 * previous modifier starts as None. CanBeDaubed is true only for None, Hammer or Mole, and false
 * for any other type.
 */
using BB.Utils;

namespace BB.Features.Pvp.Duel.Communication.Models
{
    public class PvpSquareModel
    {
        public readonly int Index;
        public readonly int BallNumber;
        public PvpSquareModifierModel PreviousModifier { get; set; } = new PvpSquareModifierModel(PvpSquareModifier.None);

        public PvpSquareModel(int index, int ballNumber, PvpSquareModifierModel modifier)
        {
            Index = index;
            BallNumber = ballNumber;
            Modifier = modifier;
        }

        public PvpSquareModifierModel Modifier { get; set; }

        /// <summary>
        /// Modifier must be non-null here, or reading Type throws.
        /// </summary>
        public bool CanBeDaubed()
        {
            return Modifier.Type.In(PvpSquareModifier.None, PvpSquareModifier.Hammer, PvpSquareModifier.Mole);
        }
    }
}

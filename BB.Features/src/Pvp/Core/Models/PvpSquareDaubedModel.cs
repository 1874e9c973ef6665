/*
 * Immutable record of one daubed card square: its index and the number of the ball that marked it.
 */
namespace BB.Features.Pvp.Core.Models
{
    public class PvpSquareDaubedModel
    {
        public readonly int Index;
        public readonly int BallNumber;

        public PvpSquareDaubedModel(int index, int ballNumber)
        {
            Index = index;
            BallNumber = ballNumber;
        }
    }
}

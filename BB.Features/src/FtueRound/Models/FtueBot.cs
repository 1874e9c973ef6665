/*
 * Tutorial bot player with an IterationToWin counter; IncrementIteration raises it by one, for
 * example from 3 to 4.
 */
namespace BB.Features.FtueRound.Models
{
    public class FtueBot : FtuePlayerBase
    {
        public FtueBot(int index, string state, int iterationToWin)
            : base(index, state)
        {
            IterationToWin = iterationToWin;
        }
        
        public int IterationToWin { get; private set; }

        public void IncrementIteration()
        {
            IterationToWin++;
        }
    }
}

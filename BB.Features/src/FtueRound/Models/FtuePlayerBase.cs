/*
 * Base for round players, holding an index and a state string that are set at construction.
 */
namespace BB.Features.FtueRound.Models
{
    public abstract class FtuePlayerBase
    {
        public readonly string State;

        public readonly int Index;

        protected FtuePlayerBase(int index, string state)
        {
            State = state;
            Index = index;
        }
    }
}

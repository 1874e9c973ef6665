/*
 * Holds round progress as three ints: a progress value, the current round and the maximum round.
 * The constructor's value argument is stored as ValueProgress.
 */
namespace BB.Features.ScratchCards.Models
{
    public class ScratchCardsProgressModel
    {
        public readonly int ValueProgress;
        public readonly int CurrentRound;
        public readonly int MaxRound;

        public ScratchCardsProgressModel(int value, int currentRound, int maxRound)
        {
            ValueProgress = value;
            CurrentRound = currentRound;
            MaxRound = maxRound;
        }
    }
}

/*
 * Carries the round's collected gem count and the current balance into the progress state. It
 * passes an empty reward array to the base, so no reward models are attached.
 */
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;

namespace BB.Bingo.RoomModules.GemsCards.RoundSummary
{
    public class GemsCardsProgressStateParameters : RoundSummaryStateParameters
    {
        public readonly int CollectedItemsInRound;
        public readonly int Balance;

        public GemsCardsProgressStateParameters(int collectedItemsInRound, int balance)
            : base(System.Array.Empty<Features.Models.Rewards.RewardModel>())
        {
            CollectedItemsInRound = collectedItemsInRound;
            Balance = balance;
        }
    }
}

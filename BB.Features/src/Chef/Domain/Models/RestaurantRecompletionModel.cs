/*
 * Progress through repeated completion rounds of a restaurant: the current round, credits earned
 * against a target, and a completed flag. IsFirstRound treats round 1 as the first.
 */
namespace BB.Features.Chef.Domain.Models
{
    internal class RestaurantRecompletionModel
    {
        public readonly int CurrentRound;
        public readonly int CreditsEarned;
        public readonly int CreditsTarget;
        public readonly bool IsCompleted;

        public RestaurantRecompletionModel(int currentRound, int creditsEarned, int creditsTarget, bool isCompleted)
        {
            CurrentRound = currentRound;
            CreditsEarned = creditsEarned;
            CreditsTarget = creditsTarget;
            IsCompleted = isCompleted;
        }

        public bool IsFirstRound => CurrentRound == 1;
    }
}

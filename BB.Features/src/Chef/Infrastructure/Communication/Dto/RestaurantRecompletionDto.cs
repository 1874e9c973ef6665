/*
 * Recompletion progress: the current round and the credits earned toward a target.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class RestaurantRecompletionDto
    {
        public int currentRound;
        public int creditsEarned;
        public int creditsTarget;
        public bool isCompleted;
    }
}

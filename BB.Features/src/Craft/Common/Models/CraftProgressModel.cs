/*
 * Holds a player's position in a craft event: the current tier, the current round and the current
 * event attempt.
 */
namespace BB.Features.Craft.Common.Models
{
    public class CraftProgressModel
    {
        public readonly int CurrentTier;
        public readonly int CurrentRound;
        public readonly int CurrentEventAttempt;

        public CraftProgressModel(int currentTier, int currentRound, int currentEventAttempt)
        {
            CurrentTier = currentTier;
            CurrentRound = currentRound;
            CurrentEventAttempt = currentEventAttempt;
        }
    }
}

/*
 * Immutable snapshot of the player's place in the pass: the level attempt, the current round
 * number, the value reached toward that round's goal, and a tier number that stays null unless
 * given.
 */
namespace BB.Features.Shared.Components.ProgressPassComponent.Domain.Model
{
    internal class ProgressPassProgress
    {
        public readonly int LevelAttempt;
        public readonly int RoundNumber;
        public readonly int RoundValue;
        public readonly int RoundGoal;
        public readonly int? TierNumber;

        public ProgressPassProgress(int levelAttempt, int roundNumber, int roundValue, int roundGoal, int? tierNumber = null)
        {
            LevelAttempt = levelAttempt;
            RoundNumber = roundNumber;
            RoundValue = roundValue;
            RoundGoal = roundGoal;
            TierNumber = tierNumber;
        }
    }
}

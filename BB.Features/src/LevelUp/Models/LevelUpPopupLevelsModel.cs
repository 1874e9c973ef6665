/*
 * Holds the popup's current and previous level numbers as values fixed at construction.
 */
namespace BB.Features.LevelUp.Models
{
    internal class LevelUpPopupLevelsModel
    {
        public readonly long Current;
        public readonly long Previous;

        public LevelUpPopupLevelsModel(long current, long previous)
        {
            Current = current;
            Previous = previous;
        }
    }
}

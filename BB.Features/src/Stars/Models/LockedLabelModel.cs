/*
 * Immutable snapshot with three values: whether something is locked, the stars amount, and whether
 * the next city is unlocked.
 */
namespace BB.Features.Stars.Models
{
    public class LockedLabelModel
    {
        public readonly bool Locked;
        public readonly long StarsAmount;
        public readonly bool UnlocksNextCity;

        public LockedLabelModel(bool locked, long starsAmount, bool unlocksNextCity)
        {
            Locked = locked;
            StarsAmount = starsAmount;
            UnlocksNextCity = unlocksNextCity;
        }
    }
}

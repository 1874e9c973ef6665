/*
 * Seven explicitly numbered availability states, including a combined city and user level lock.
 * Unlocked is zero and therefore the default.
 */
namespace BB.Bingo.RoomBasis.Bff.Common.Models
{
    public enum ModeAvailabilityStatus
    {
        Unlocked = 0,
        ComingSoonLock = 1,
        CityLock = 2,
        UserLevelLock = 3,
        CityLockAvailable = 4,
        CityAndUserLevelLock = 5,
        Available = 6
    }
}

/*
 * Holds a mode's unlock requirements; only the Unlocked status counts as unlocked.
 */
namespace BB.Bingo.RoomBasis.Bff.Common.Models
{
    public class AvailabilityModel
    {
        public ModeAvailabilityStatus Status;
        public long MinUserLevel;
        public int UnlockAtCityId;
        public bool IsUnlocked => Status == ModeAvailabilityStatus.Unlocked;
    }
}

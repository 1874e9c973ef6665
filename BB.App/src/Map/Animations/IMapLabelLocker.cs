/*
 * Tracks at most one locked label through a single LockedCityId, alongside lock and unlock calls.
 */
namespace BB.App.Map.Animations
{
    public interface IMapLabelLocker
    {
        bool IsLabelLocked { get; }

        int LockedCityId { get; }

        void UnlockLabel();

        void LockLabel(int cityId);
    }
}

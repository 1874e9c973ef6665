/*
 * Marks one city's map label as locked and snapshots its stars, key and city-completed data
 * through the locked labels manager. UnlockLabel only clears the flag: the snapshots and
 * LockedCityId stay until the manager releases or cleans them.
 */
using BB.Features.Stars.Models;

namespace BB.App.Map.Animations
{
    public class MapLabelLocker : IMapLabelLocker
    {
        private readonly ILockedLabelsManager _lockedLabelsManager;

        public MapLabelLocker(ILockedLabelsManager lockedLabelsManager)
        {
            _lockedLabelsManager = lockedLabelsManager;
        }
        
        public bool IsLabelLocked { get; private set; }

        public int LockedCityId { get; private set; }

        public void UnlockLabel()
        {
            IsLabelLocked = false;
        }

        public void LockLabel(int cityId)
        {
            IsLabelLocked = true;
            LockedCityId = cityId;
            
            _lockedLabelsManager.LockLabelData<StarsData>(LockedCityId);
            _lockedLabelsManager.LockLabelData<KeyData>(LockedCityId);
            _lockedLabelsManager.LockLabelData<CityCompletedData>(LockedCityId);
        }
    }
}

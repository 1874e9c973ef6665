/*
 * Holds a read-only progress snapshot of one milestone, combining static data (name, max progress,
 * city list, coming soon count) with player state and a city stars map. The first city id is taken
 * as the city to unlock. Whether the active objective's reward can be collected is computed at
 * construction.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.StaticData.Dto;

namespace BB.Features.MapMilestones.Models
{
    public class MapMilestoneProgressInfo
    {
        private readonly Dictionary<int, int> _cityStars;
        private readonly int[] _cityIds;

        public readonly string MilestoneName;
        public readonly int MaxProgress;
        public readonly int CurrentProgress;
        public readonly int CityIdToUnlock;
        public readonly MapMilestoneState State;
        public readonly MapMilestoneObjectiveType ObjectiveType;
        public readonly bool CanCollectObjectiveReward;
        public readonly int ComingSoonCitiesCount;

        public bool IsCompleted => State == MapMilestoneState.Completed;

        public IReadOnlyList<int> CityIds => _cityIds;

        public IReadOnlyDictionary<int, int> CityStars => _cityStars;

        public bool IsLocked => State == MapMilestoneState.Locked;

        public MapMilestoneProgressInfo(MapMilestoneDto staticData, MapMilestoneData data,
            Dictionary<int, int> cityStars)
        {
            MilestoneName = staticData.name;
            MaxProgress = staticData.max_progress;
            ComingSoonCitiesCount = staticData.coming_soon;
            _cityIds = staticData.cities;
            State = data.State;
            // Progress is cast to int for this field, while the collect check below compares
            // against the uncast value.
            CurrentProgress = (int) data.CurrentProgress;
            // An empty city list gives 0.
            CityIdToUnlock = _cityIds.FirstOrDefault();
            ObjectiveType = data.ObjectiveType;

            // First requires an objective of the current type; if there is none, it throws
            // InvalidOperationException.
            var objective = data.Objectives.Values.First(o => o.Type == data.ObjectiveType);
            CanCollectObjectiveReward = !objective.IsCollected && !(objective.RequiredProgress > data.CurrentProgress);

            // The passed dictionary is stored, not copied, so later changes by the caller show
            // through CityStars.
            _cityStars = cityStars;
        }
    }
}

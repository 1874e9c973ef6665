/*
 * Mutable garden field holding spots keyed by Id; each spot is a locked, empty, planted or ready
 * spot. Each Can* method checks that the Id exists and holds the spot type the action needs. The
 * matching change methods replace the dictionary entry with a new spot object, so callers check
 * first. Derived properties recompute from the current spots on every read.
 */
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Chef.Popup.Garden.Models
{
    internal class ChefGardenField
    {
        private readonly Dictionary<int, ChefGardenSpot> _spots;
        /// <summary>
        /// Empty spots above this position count as just unlocked. For example, a value of 3 with
        /// empty spots at 2, 4 and 5 yields 4 and 5.
        /// </summary>
        private readonly int _lastShownJustUnlockedSpotPosition;

        public ChefGardenField(IEnumerable<ChefGardenSpot> spots, int lastShownJustUnlockedSpotPosition)
        {
            // ToDictionary throws on duplicate Ids.
            _spots = spots.ToDictionary(s => s.Id, s => s);
            _lastShownJustUnlockedSpotPosition = lastShownJustUnlockedSpotPosition;
        }

        /// <summary>
        /// Builds a new position-sorted list on every read.
        /// </summary>
        public IReadOnlyList<ChefGardenSpot> Spots => _spots.Values.OrderBy(s => s.Position).ToList();
        public IEnumerable<ChefGardenEmptySpot> JustUnlockedSpots => _spots.Values.OfType<ChefGardenEmptySpot>().Where(s => s.Position > _lastShownJustUnlockedSpotPosition);
        public IEnumerable<ChefGardenEmptySpot> EmptySpots => _spots.Values.OfType<ChefGardenEmptySpot>();
        public bool IsWateringAvailable => _spots.Values.OfType<ChefGardenPlantedSpot>().Any();
        /// <summary>
        /// True when no spot is empty or ready; a field with no spots also gives true.
        /// </summary>
        public bool IsAllUnlockedSpotsPlanted => _spots.Values.All(s => s is ChefGardenPlantedSpot || s is ChefGardenLockedSpot);
        /// <summary>
        /// Counts every non-locked spot, including empty, planted and ready ones.
        /// </summary>
        public int UnlockedSpotsCount => Spots.Count(s => !(s is ChefGardenLockedSpot));
        /// <summary>
        /// Needs at least two ready spots; a single ready spot gives false.
        /// </summary>
        public bool IsCollectAllAvailable => _spots.Values.OfType<ChefGardenReadySpot>().Count() > 1;
        public bool IsMultiSelectionAvailable => EmptySpots.Count() > 1;

        public void UpdateSpot(int id, ChefGardenSpot newSpot)
        {
            _spots[id] = newSpot;
        }

        public bool TryGetEmptySpotByPosition(int spotPosition, out ChefGardenEmptySpot emptySpot)
        {
            // Takes the first spot at that position; if it is of another type, the result is
            // false.
            emptySpot = _spots.Values.FirstOrDefault(spot => spot.Position == spotPosition) as ChefGardenEmptySpot;
            return emptySpot != null;
        }

        public bool TryGetPlantedSpotByPosition(int spotPosition, out ChefGardenPlantedSpot plantedSpot)
        {
            plantedSpot = _spots.Values.FirstOrDefault(spot => spot.Position == spotPosition) as ChefGardenPlantedSpot;
            return plantedSpot != null;
        }

        public bool CanDoWateringOnSpot(int id)
        {
            return _spots.TryGetValue(id, out var spot) && spot is ChefGardenPlantedSpot;
        }

        public bool CanChangeToReadySpot(int id)
        {
            return _spots.TryGetValue(id, out var spot) && spot is ChefGardenPlantedSpot;
        }

        public void ChangeToReadySpot(int id)
        {
            // A spot that is not planted is left unchanged. An unknown Id throws
            // KeyNotFoundException from the indexer.
            if (_spots[id] is ChefGardenPlantedSpot spot)
            {
                // The ready spot keeps the Id, position and seed; the state and water amount are
                // dropped.
                _spots[id] = new ChefGardenReadySpot(id, spot.Position, spot.Seed);
            }
        }

        public bool CanUnlockSpot(int id)
        {
            return _spots.TryGetValue(id, out var spot) && spot is ChefGardenLockedSpot;
        }

        public void UnlockSpot(int id)
        {
            // Whatever type the spot is, it becomes empty at the same position. The Id must
            // already exist.
            _spots[id] = new ChefGardenEmptySpot(id, _spots[id].Position);
        }

        public bool CanPlantOnSpot(int id)
        {
            return _spots.TryGetValue(id, out var spot) && spot is ChefGardenEmptySpot;
        }

        /// <summary>
        /// Keyed by the spot's own Id, so a new Id adds an entry instead of replacing one.
        /// </summary>
        public void ChangeSpotToPlanted(ChefGardenPlantedSpot plantedSpot)
        {
            _spots[plantedSpot.Id] = plantedSpot;
        }

        public bool CanUnrootFromSpot(int id)
        {
            return _spots.TryGetValue(id, out var spot) && spot is ChefGardenPlantedSpot;
        }

        public void ChangeSpotToEmpty(ChefGardenEmptySpot emptySpot)
        {
            _spots[emptySpot.Id] = emptySpot;
        }

        public bool CanCollectFromSpot(int id)
        {
            return _spots.TryGetValue(id, out var spot) && spot is ChefGardenReadySpot;
        }

        public void CollectFromSpot(int id)
        {
            // Empties the spot regardless of its type; CanCollectFromSpot is the only check that
            // it was ready.
            _spots[id] = new ChefGardenEmptySpot(id, _spots[id].Position);
        }
    }
}

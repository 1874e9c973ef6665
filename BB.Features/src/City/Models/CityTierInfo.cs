/*
 * Read-only snapshot of a city's tier progress, where the current level is derived as one past the
 * last completed level.
 */
using System;

namespace BB.Features.City.Models
{
    public class CityTierInfo
    {
        public readonly CityTier CurrentCityTier;
        public readonly CityTier CurrentCollectionTier;
        public readonly CityTier LastCompletedCollectionTier;
        public readonly int LastCompletedCityLevel;

        public CityTierInfo(
            CityTier currentCityTier,
            CityTier currentCollectionTier,
            CityTier lastCompletedCollectionTier,
            int lastCompletedCityLevel)
        {
            CurrentCityTier = currentCityTier;
            CurrentCollectionTier = currentCollectionTier;
            LastCompletedCollectionTier = lastCompletedCollectionTier;
            LastCompletedCityLevel = lastCompletedCityLevel;
        }

        /// <summary>
        /// Counts the levels since the last completed collection tier, using the tier's enum value
        /// as a level number. For example, a last completed level of 7 gives a current level of 8,
        /// and a tier value of 5 gives 3. The result is clamped to 0 when the tier value is larger
        /// than the current level.
        /// </summary>
        public int LastCollectionTierCompleteCount => Math.Max(0, CurrentCityLevel - (int) LastCompletedCollectionTier);

        //current = last complete + 1
        public int CurrentCityLevel => LastCompletedCityLevel + 1;
    }
}

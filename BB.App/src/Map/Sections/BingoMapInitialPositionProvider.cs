/*
 * Chooses which bingo map section the map opens on, in three steps. If the last unlocked city is
 * already completed, it opens on the highest uncompleted city. Otherwise it opens on the last
 * unlocked city. If neither can be placed, it falls back to the base class's level-based choice.
 * City ids are read from the game session once, at construction. Pending completed-card reward
 * animations also tell the base class to ignore the last remembered position.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Models.Rewards;
using DynamicConfig;

namespace BB.App.Map.Sections
{
    public class BingoMapInitialPositionProvider : MapInitialPositionProviderBase
    {
        private readonly BB.App.Map.Animations.IUnlockAnimationDataCollector _animationDataCollector;
        private readonly BB.Features.City.ICityCompleteChecker               _cityCompleteChecker;
        private readonly BB.Features.City.ICityAvailabilityProvider          _cityAvailabilityProvider;

        /// <summary>
        /// Holds a copy of the session's value at construction time, so later changes to GameInfo
        /// do not reach this instance.
        /// </summary>
        protected readonly int LastUnlockedCityId;


        public BingoMapInitialPositionProvider(IDynamicConfig dynamicConfig, 
                                               GameSession gameSession,
                                               BB.App.Map.Animations.IUnlockAnimationDataCollector animationDataCollector,
                                               BB.Features.City.ICityCompleteChecker cityCompleteChecker,
                                               BB.Features.City.ICityAvailabilityProvider cityAvailabilityProvider) : base(dynamicConfig)
        {
            LastPlayedCityId           = gameSession.GameInfo.LastPlayedBingoCityId;
            LastUnlockedCityId         = gameSession.GameInfo.LastUnlockedBingoCityId;
            _animationDataCollector    = animationDataCollector;
            _cityCompleteChecker       = cityCompleteChecker;
            _cityAvailabilityProvider  = cityAvailabilityProvider;
        }

        /// <summary>
        /// This is evaluated on every read rather than cached. It asks the animation collector
        /// about both completed-card reward types.
        /// </summary>
        protected override bool IgnoreLastPosition { get => _animationDataCollector.HasAnimationData(RewardType.LastBingoCardCompleted, 
                                                                                                     RewardType.BingoCardCompleted); }
        protected override int GetInitialSectionIndex(IReadOnlyList<MapSectionData> sectionsData, long userLevel)
        {
            // All three conditions must hold, and they are checked left to right. For example, if
            // unlocked city 5 is completed and the highest uncompleted city is 6, whose section
            // sits at index 3, the result is 3. If city 5 is not completed, control falls through
            // to the next branch.
            if (_cityCompleteChecker.IsCompleted(LastUnlockedCityId) &&
                TryGetLastUncompletedCity(out var cityId) &&
                TryGetCitySectionIndex(sectionsData, cityId, out var sectionIndex1))
            {
                return sectionIndex1;
            }

            // An id of 0 or below is treated as "no unlocked city recorded", and the section
            // lookup is skipped.
            if (LastUnlockedCityId > 0 && TryGetCitySectionIndex(sectionsData, LastUnlockedCityId, out var sectionIndex2))
            {
                return sectionIndex2;
            }

            // This is reached when no city-based section could be found in the supplied section
            // list.
            return GetLastLevelUnlockedSectionIndex(sectionsData, userLevel);
        }

        /// <summary>
        /// Returns false, with cityId set to 0, both when the provider returns null and when it
        /// returns a city whose Id is 0.
        /// </summary>
        private bool TryGetLastUncompletedCity(out int cityId)
        {
            var city = _cityAvailabilityProvider.GetHighestBingoUncompletedCity();
            cityId = city?.Id ?? 0;
            return cityId != 0;
        }
    }
}

/*
 * Takes each kind of static data through its own Collect overload, chosen by parameter types, so a
 * caller hands over one part of the data per call.
 */
using System.Collections.Generic;
using BB.Features.Communication.StaticData.Dto;

namespace BB.Features.Communication.StaticData
{
    public interface IStaticDataCollector
    {
        void Collect(ConfigDto config);
        void Collect(LanguageDto[] languages);
        void Collect(Dictionary<string, string> boostTypeMapping);
        /// <summary>
        /// Cities come with their configs keyed by string and an int array giving the sequence of
        /// cities on the map.
        /// </summary>
        void Collect(CityDto[] cities, Dictionary<string, CityConfigDto> cityConfigs, int[] mapCitiesSequence);
        /// <summary>
        /// Map milestones likewise come with an int array giving their sequence.
        /// </summary>
        void Collect(MapMilestoneDto[] mapMilestones, int[] mapMilestonesSequence);
        void Collect(CollectionItemDto[] collections);
        void Collect(DauberDto[] daubers);
        void Collect(PowerupDto[] powerups);
        void Collect(FrameDto[] frames);
        void Collect(CountryDto[] countries);
        void Collect(LevelDto[] levels);
        void Collect(SmileyDto[] smilies);
        /// <summary>
        /// Achievements come in two arrays: general achievements and per-city achievements.
        /// </summary>
        void Collect(AchievementDto[] achievement, CityAchievementDto[] cityAchievements);
        void Collect(LocalMobileNotificationDto[] localNotifications);
        void Collect(MapSectionsDto mapSections);
        void Collect(SlotsDto slots);
    }
}

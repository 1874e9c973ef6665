/*
 * Declares the read-only static data store as a set of getter-only properties. Most tables are
 * ReadOnlyDictionary lookups keyed by int, but Country and Smilies are keyed by string and Level
 * by long. Alongside them sit ordered lists, one unordered collection, a single ConfigDto and a
 * milestone check. Consumers cannot replace any table through this interface.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BB.Features.Communication.StaticData.Dto;

namespace BB.Features.Communication.StaticData
{
    public interface IStaticDataRepository
    {
        ReadOnlyDictionary<int, AchievementDto> Achievement { get; }
        ReadOnlyDictionary<int, CityAchievementDto> CityAchievement { get; }
        ReadOnlyDictionary<int, LanguageDto> Language { get; }
        ReadOnlyDictionary<int, CityDto> City { get; }

        /// <summary>
        /// These two are lists, unlike the dictionary tables, so element order is part of what they
        /// expose.
        /// </summary>
        IReadOnlyList<int> BingoCitySequence { get; }
        IReadOnlyList<int> BingoMapMilestoneSequence { get; }

        ReadOnlyDictionary<int, CityConfigDto> CityConfig { get; }
        IReadOnlyCollection<CollectionItemDto> CollectionItems { get; }
        ReadOnlyDictionary<int, DauberDto> Dauber { get; }
        ReadOnlyDictionary<int, PowerupDto> Powerup { get; }
        ReadOnlyDictionary<int, FrameDto> Frame { get; }
        ReadOnlyDictionary<string, CountryDto> Country { get; }
        ReadOnlyDictionary<long, LevelDto> Level { get; }
        ReadOnlyDictionary<string, SmileyDto> Smilies { get; }
        ReadOnlyDictionary<int, LocalMobileNotificationDto> LocalNotifications { get; }
        IReadOnlyList<MapSectionDto> SlotsMapSections { get; }
        ReadOnlyDictionary<int, MachineDto> Machine { get; }
        ReadOnlyDictionary<int, int> MachinesMapping { get; }

        ReadOnlyDictionary<int, int> CollectionItemsToCitiesMapping { get; }
        ConfigDto Config { get; }
        ReadOnlyDictionary<int, MapMilestoneDto> MapMilestones { get; }

        bool HasMilestone(int milestoneId);
    }
}

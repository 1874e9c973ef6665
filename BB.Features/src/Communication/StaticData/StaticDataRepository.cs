/*
 * Builds the in-memory lookup tables for static data. Each Collect overload takes one slice of the
 * payload and fills a private dictionary keyed by that slice's id field, sometimes parsing string
 * ids with int.Parse. The public ReadOnlyDictionary properties are live views over those same
 * dictionaries, so later Collect calls show through them without any reassignment. Ordered data
 * such as city order, milestone order, map sections, collection items and config goes into
 * settable properties instead. Readers see empty maps and unset properties until the matching
 * Collect has run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BB.Features.Communication.StaticData.Dto;
using BB.Utils;
using Core.Utils;

namespace BB.Features.Communication.StaticData
{
    public class StaticDataRepository : IStaticDataRepository, IStaticDataCollector
    {
        /// <summary>
        /// Backing stores written only by the Collect methods; outside code reads them through the
        /// wrappers built in the constructor.
        /// </summary>
        private readonly Dictionary<int, AchievementDto> _achievement = new Dictionary<int, AchievementDto>();
        private readonly Dictionary<int, CityAchievementDto> _cityAchievement = new Dictionary<int, CityAchievementDto>();
        private readonly Dictionary<int, LanguageDto> _language = new Dictionary<int, LanguageDto>();
        private readonly Dictionary<int, CityDto> _city = new Dictionary<int, CityDto>();
        private readonly Dictionary<int, CityConfigDto> _cityConfig = new Dictionary<int, CityConfigDto>();
        private readonly Dictionary<int, DauberDto> _dauber = new Dictionary<int, DauberDto>();
        private readonly Dictionary<int, PowerupDto> _powerup = new Dictionary<int, PowerupDto>();
        private readonly Dictionary<int, FrameDto> _frame = new Dictionary<int, FrameDto>();
        private readonly Dictionary<string, CountryDto> _country = new Dictionary<string, CountryDto>();
        private readonly Dictionary<long, LevelDto> _level = new Dictionary<long, LevelDto>();
        private readonly Dictionary<string, SmileyDto> _smilies = new Dictionary<string, SmileyDto>();

        private readonly Dictionary<int, LocalMobileNotificationDto> _localNotifications =
                new Dictionary<int, LocalMobileNotificationDto>();

        private readonly Dictionary<int, MachineDto> _machine = new Dictionary<int, MachineDto>();
        /// <summary>
        /// Filled from SlotsDto.converted_slots, each key mapped to its value as delivered.
        /// </summary>
        private readonly Dictionary<int, int> _machinesMapping = new Dictionary<int, int>();
        /// <summary>
        /// Boost type pairs after both sides are parsed from strings.
        /// </summary>
        private readonly Dictionary<int, int> _boostTypeMapping = new Dictionary<int, int>();
        /// <summary>
        /// Collection item id mapped to its owning city id, taken from CollectionItemDto.city_id.
        /// </summary>
        private readonly Dictionary<int, int> _collectionItemsToCitiesMapping = new Dictionary<int, int>();
        private readonly Dictionary<int, MapMilestoneDto> _mapMilestones = new Dictionary<int, MapMilestoneDto>();

        /// <summary>
        /// Wraps each backing dictionary once. ReadOnlyDictionary is a view, not a copy, so the
        /// wrappers never need rebuilding after a Collect.
        /// </summary>
        public StaticDataRepository()
        {
            Achievement = new ReadOnlyDictionary<int, AchievementDto>(_achievement);
            CityAchievement = new ReadOnlyDictionary<int, CityAchievementDto>(_cityAchievement);
            Language = new ReadOnlyDictionary<int, LanguageDto>(_language);
            City = new ReadOnlyDictionary<int, CityDto>(_city);
            CityConfig = new ReadOnlyDictionary<int, CityConfigDto>(_cityConfig);
            Dauber = new ReadOnlyDictionary<int, DauberDto>(_dauber);
            Powerup = new ReadOnlyDictionary<int, PowerupDto>(_powerup);
            Frame = new ReadOnlyDictionary<int, FrameDto>(_frame);
            Country = new ReadOnlyDictionary<string, CountryDto>(_country);
            Level = new ReadOnlyDictionary<long, LevelDto>(_level);
            Smilies = new ReadOnlyDictionary<string, SmileyDto>(_smilies);
            LocalNotifications = new ReadOnlyDictionary<int, LocalMobileNotificationDto>(_localNotifications);
            Machine = new ReadOnlyDictionary<int, MachineDto>(_machine);
            MachinesMapping = new ReadOnlyDictionary<int, int>(_machinesMapping);
            CollectionItemsToCitiesMapping = new ReadOnlyDictionary<int, int>(_collectionItemsToCitiesMapping);
            BoostTypeMapping = new ReadOnlyDictionary<int, int>(_boostTypeMapping);
            MapMilestones = new ReadOnlyDictionary<int, MapMilestoneDto>(_mapMilestones);
        }

        public ReadOnlyDictionary<int, int> BoostTypeMapping { get; }

        public ReadOnlyDictionary<int, AchievementDto> Achievement { get; }

        public ReadOnlyDictionary<int, CityAchievementDto> CityAchievement { get; }

        public ReadOnlyDictionary<int, LanguageDto> Language { get; }

        public ReadOnlyDictionary<int, CityDto> City { get; }

        /// <summary>
        /// Null until the city Collect runs, and never null after it, because a missing order
        /// becomes an empty list.
        /// </summary>
        public IReadOnlyList<int> BingoCitySequence { get; private set; }

        /// <summary>
        /// Set only when mapMilestones is non-null, so it stays null if milestones never arrive.
        /// </summary>
        public IReadOnlyList<int> BingoMapMilestoneSequence { get; private set; }

        public ReadOnlyDictionary<int, CityConfigDto> CityConfig { get; }

        /// <summary>
        /// The array passed to Collect, kept as given; null until then.
        /// </summary>
        public IReadOnlyCollection<CollectionItemDto> CollectionItems { get; private set; }

        public ReadOnlyDictionary<int, DauberDto> Dauber { get; }

        public ReadOnlyDictionary<int, PowerupDto> Powerup { get; }

        public ReadOnlyDictionary<int, FrameDto> Frame { get; }

        public ReadOnlyDictionary<string, CountryDto> Country { get; }

        public ReadOnlyDictionary<long, LevelDto> Level { get; }

        public ReadOnlyDictionary<string, SmileyDto> Smilies { get; }

        public ReadOnlyDictionary<int, LocalMobileNotificationDto> LocalNotifications { get; }

        /// <summary>
        /// Never null once Collect(MapSectionsDto) has run.
        /// </summary>
        public IReadOnlyList<MapSectionDto> SlotsMapSections { get; private set; }

        public ReadOnlyDictionary<int, MachineDto> Machine { get; }

        public ReadOnlyDictionary<int, int> MachinesMapping { get; }

        public ReadOnlyDictionary<int, int> CollectionItemsToCitiesMapping { get; }

        public ConfigDto Config { get; private set; }

        public ReadOnlyDictionary<int, MapMilestoneDto> MapMilestones { get; }

        /// <summary>
        /// Reads the live milestone map. It returns false for every id before milestones are
        /// collected, and also when they were null.
        /// </summary>
        public bool HasMilestone(int milestoneId)
        {
            return MapMilestones.ContainsKey(milestoneId);
        }

        /// <summary>
        /// Replaces Config as a whole; a null argument clears it.
        /// </summary>
        public void Collect(ConfigDto config)
        {
            Config = config;
        }

        public void Collect(LanguageDto[] languages)
        {
            _language.AddAll(languages, l => l.id);
        }

        /// <summary>
        /// Parses both sides of each pair with int.Parse, so {"2":"5"} stores 5 under key 2 and a
        /// non-numeric string throws FormatException. An existing key is overwritten, and a null
        /// map is ignored.
        /// </summary>
        public void Collect(Dictionary<string, string> boostTypeMapping)
        {
            if(boostTypeMapping != null)
            {
                foreach(var kvp in boostTypeMapping)
                {
                    _boostTypeMapping[int.Parse(kvp.Key)] = int.Parse(kvp.Value);
                }
            }
        }

        /// <summary>
        /// Cities are keyed by id and configs by their string key parsed to int, so "12" becomes
        /// 12. The cast gives the config key selector an explicit type for AddAll. A null
        /// bingoCitiesOrder becomes an empty list, so readers of BingoCitySequence can iterate it
        /// without a null check.
        /// </summary>
        public void Collect(CityDto[] cities, Dictionary<string, CityConfigDto> cityConfigs, int[] bingoCitiesOrder)
        {
            _city.AddAll(cities, c => c.id);
            _cityConfig.AddAll(cityConfigs, (Func<KeyValuePair<string, CityConfigDto>, int>) (kvp => int.Parse(kvp.Key)));
            BingoCitySequence = bingoCitiesOrder ?? Array<int>.Empty;
        }

        /// <summary>
        /// When mapMilestones is null, both arguments are ignored, even a non-null sequence.
        /// Otherwise milestones are keyed by milestone_id and a null sequence becomes empty.
        /// </summary>
        public void Collect(MapMilestoneDto[] mapMilestones, int[] bingoMapMilestonesSequence)
        {
            if(mapMilestones != null)
            {
                _mapMilestones.AddAll(mapMilestones, m => m.milestone_id);
                BingoMapMilestoneSequence = bingoMapMilestonesSequence ?? Array<int>.Empty;
            }
        }

        /// <summary>
        /// collectionItems must not be null, since the foreach dereferences it. Each item maps id
        /// to city_id through the indexer, so items {id 4, city 9} then {id 4, city 11} leave 4
        /// mapped to 11. CollectionItems is replaced on each call, but mappings from earlier calls
        /// are never removed.
        /// </summary>
        public void Collect(CollectionItemDto[] collectionItems)
        {
            CollectionItems = collectionItems;
            foreach (var collectionItem in collectionItems)
            {
                _collectionItemsToCitiesMapping[collectionItem.id] = collectionItem.city_id;
            }
        }

        public void Collect(DauberDto[] daubers)
        {
            _dauber.AddAll(daubers, d => d.id);
        }

        /// <summary>
        /// Each PowerupDto id is parsed with int.Parse, so it must be a numeric string.
        /// </summary>
        public void Collect(PowerupDto[] powerups)
        {
            _powerup.AddAll(powerups, p => int.Parse(p.id));
        }

        public void Collect(FrameDto[] frames)
        {
            _frame.AddAll(frames, f => f.id);
        }

        /// <summary>
        /// Countries are keyed by flag rather than name, so lookups need the flag string.
        /// </summary>
        public void Collect(CountryDto[] countries)
        {
            _country.AddAll(countries, c => c.flag);
        }

        public void Collect(LevelDto[] levels)
        {
            _level.AddAll(levels, l => l.id);
        }

        public void Collect(SmileyDto[] smilies)
        {
            _smilies.AddAll(smilies, s => s.code);
        }

        /// <summary>
        /// City achievements are keyed by achievement_id, so the map holds at most one city link
        /// per achievement.
        /// </summary>
        public void Collect(AchievementDto[] achievements, CityAchievementDto[] cityAchievements)
        {
            _achievement.AddAll(achievements, a => a.id);
            _cityAchievement.AddAll(cityAchievements, ca => ca.achievement_id);
        }

        public void Collect(LocalMobileNotificationDto[] localNotifications)
        {
            _localNotifications.AddAll(localNotifications, l => l.id);
        }

        /// <summary>
        /// ToArray copies the slots into a new array, so later changes to the source do not show
        /// through. When the argument or its slots is null, an empty list is stored instead, so
        /// SlotsMapSections is non-null after this call.
        /// </summary>
        public void Collect(MapSectionsDto mapSections)
        {
            SlotsMapSections = mapSections?.slots?.ToArray() ?? Array<MapSectionDto>.Empty;
        }

        /// <summary>
        /// slots must not be null because slots.machines is read directly, and each machine id is
        /// parsed with int.Parse. converted_slots pairs are copied in and overwrite existing keys;
        /// a null converted_slots is skipped.
        /// </summary>
        public void Collect(SlotsDto slots)
        {
            _machine.AddAll(slots.machines, m => int.Parse(m.id));
            if(slots.converted_slots != null)
            {
                foreach(var kvp in slots.converted_slots)
                {
                    _machinesMapping[kvp.Key] = kvp.Value;
                }
            }
        }
    }
}

/*
 * Converts a city DTO from static data into a CityModel. Level data is built first, because tiers
 * reuse those same level objects, grouped by level number. Server strings become enums, with an
 * Unknown fallback. Missing collections, tiers and merged-city info become empty values. After the
 * model is built, ActiveInNewBingoClient is derived from its type and tournament flag together
 * with the game settings, and optional stars progress is attached.
 */
using System;
using System.Linq;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.Settings;

namespace BB.Features.City.Converters
{
    internal class CityModelConverter : ICityModelConverter
    {
        private readonly IGameSettings _gameSettings;

        public CityModelConverter(IGameSettings gameSettings)
        {
            _gameSettings = gameSettings;
        }

        public CityModel ToCityModel(CityDto dto)
        {
            // Built before the initializer because CreateTiers needs this same array; tiers
            // therefore hold references to these CityLevelInfo objects, not copies.
            CityLevelInfo[] cityLevels = CreateCityLevels(dto.city_level);
            // PowerupsEnabled is true only when the DTO value is exactly 1. collection_type is
            // cast straight to the enum, so a number with no named member stays as a raw enum
            // value.
            var cityModel = new CityModel
            {
                Id = dto.id,
                MapSectionId = dto.map_section_id,
                Name = dto.name,
                Prefix = dto.prefix,
                Description = dto.description,
                Type = ResolveType(dto.type),
                Category = ResolveCategory(dto.category),
                UnlockLevel = dto.level_required,
                NextCitiesIds = dto.next_city_ids,
                PreviousCitiesIds = dto.previous_city_ids,
                CardCost = dto.card_cost,
                CityOrder = dto.city_order,
                Rank = dto.rank,
                CollectionItemValue = dto.collection_item_value,
                CityLevels = cityLevels,
                ParentCityId = dto.parent_city_id,
                StartUnixTimestamp = dto.date_start,
                EndUnixTimestamp = dto.date_end,
                Tournament = dto.is_tournament,
                StartEliteUnixTimestamp = dto.elite_date_start,
                IsSegmented = dto.isSegmented,
                EndEliteUnixTimestamp = dto.elite_date_end,
                IsMultipleTurnIn = dto.isMultipleTurnIn,
                MaxBallsToStart = dto.max_balls_to_start,
                CardToJackpotRatio = dto.card_to_jackpot_ratio,
                PowerupsEnabled = dto.powerups_enabled == 1,
                IsSeries = CheckSeries(dto.sub_type),
                WinningPatterns = dto.winning_patterns,
                CollectionType = (CollectionType) dto.collection_type,
                Collections = CreateCollections(dto.collections),
                Tiers = CreateTiers(dto.tiers, cityLevels),
                MergedCityInfo = ToMergedCityInfo(dto.merged_city_info),
            };

            // Must run after the model exists because the check reads the model's Type, Id and
            // Tournament fields.
            cityModel.ActiveInNewBingoClient = ResolveActiveCity(cityModel);

            // StarsProgress stays unset when the DTO has no stars progress section.
            if (dto.city_stars_progress != null)
                cityModel.StarsProgress = CreateStarsProgressModel(dto.city_stars_progress);
            
            return cityModel;
        }

        /// <summary>
        /// Examples: a slots city whose id is in AvailableSlotIds is active; a tournament city is
        /// active only when tournaments are enabled; a non-tournament bingo city is active; loteria
        /// and unknown cities are inactive.
        /// </summary>
        private bool ResolveActiveCity(CityModel model)
        {
            return IsAvailableSlot(model) || IsAvailableCity(model);
        }

        /// <summary>
        /// A slots city is active only when its id appears in the settings' AvailableSlotIds list.
        /// </summary>
        private bool IsAvailableSlot(CityModel model)
        {
            return model.Type == CityType.Slots
                && _gameSettings.AvailableSlotIds.Any(id => id == model.Id);
        }

        private bool IsAvailableCity(CityModel model)
        {
            // tournament check should come first
            // because tournament cities can be merged with bingo ones.
            // In that case model.Type == bingo is true for such city models,
            // which isn't correct - they must be hidden if tournaments are disabled
            if (model.Tournament)
                return _gameSettings.IsTournamentEnabled;

            return model.Type == CityType.Bingo;
        }

        /// <summary>
        /// Produces one CityLevelInfo per DTO entry, in the same order; the Handle*Reward calls add
        /// each reward kind after the basic fields are set.
        /// </summary>
        private static CityLevelInfo[] CreateCityLevels(CityLevelDto[] cityLevelDto)
        {
            var cityLevels = new CityLevelInfo[cityLevelDto.Length];
            for (var index = 0; index < cityLevelDto.Length; index++)
            {
                CityLevelDto levelDto = cityLevelDto[index];
                var cl = new CityLevelInfo
                {
                    Level = levelDto.city_level,
                    AchievementId = levelDto.achievement_id,
                    CollectionItemValue = levelDto.collection_item_value,
                    RanksRewards = CreateTopRanksRewards(levelDto),
                    PlayerLevel = levelDto.player_level,
                    CardCost = levelDto.card_cost,
                    DaubXp = levelDto.daub_xp,
                    IsRare = levelDto.dynamic_rarity,
                };
                cl.HandleCreditsReward(levelDto.credits);
                cl.HandleDailyCreditsReward(levelDto.daily_credits);
                cl.HandleCoinsReward(levelDto.coins);
                cl.HandleDailyCoinsReward(levelDto.daily_coins);
                cl.HandleFrameReward(levelDto.avatar_frame_id);
                cl.HandleDauberReward(levelDto.dauber_id);
                cityLevels[index] = cl;
            }

            return cityLevels;
        }

        /// <summary>
        /// Always four entries: indices 0 to 2 are first to third rank and index 3 covers all other
        /// ranks, each pairing coins with credits.
        /// </summary>
        private static RankRewardsModel[] CreateTopRanksRewards(CityLevelDto levelDto)
        {
            return new[]
            {
                new RankRewardsModel(
                    levelDto.reward_1st_coins, levelDto.reward_1st_credits
                ),
                new RankRewardsModel(
                    levelDto.reward_2nd_coins, levelDto.reward_2nd_credits
                ),
                new RankRewardsModel(
                    levelDto.reward_3rd_coins, levelDto.reward_3rd_credits
                ),
                new RankRewardsModel(
                    levelDto.reward_others_coins, levelDto.reward_others_credits
                )
            };
        }

        private static StarsProgressModel CreateStarsProgressModel(CityStarsProgressDto dto)
        {
            return new StarsProgressModel(
                dto.complete,
                dto.milestones,
                dto.unlock_milestone);
        }

        /// <summary>
        /// A null DTO array becomes an empty array, so callers can enumerate without a null check.
        /// </summary>
        private static CollectionModel[] CreateCollections(CollectionDto[] collectionDtos)
        {
            if (collectionDtos != null)
            {
                return collectionDtos
                    .Select(x => new CollectionModel(x.number, x.name))
                    .ToArray();
            }

            return new CollectionModel[0];
        }

        /// <summary>
        /// Each tier collects the levels whose Level equals the tier's number; for example, tier
        /// number 2 gets every level with Level 2, and a tier with no matching level gets an empty
        /// array.
        /// </summary>
        private static TierModel[] CreateTiers(
            TierDto[] tierDtos,
            CityLevelInfo[] cityLevels)
        {
            if (tierDtos != null)
            {
                return tierDtos
                    .Select(x => new TierModel(
                        x.name,
                        x.number,
                        x.collection_number,
                        cityLevels.Where(cl => cl.Level == x.number).ToArray()))
                    .ToArray();
            }

            return new TierModel[0];
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "Bingo" or null resolves to Unknown.
        /// </summary>
        private static CityType ResolveType(string type)
        {
            if ("bingo" == type)
            {
                return CityType.Bingo;
            }
            if ("slots" == type)
            {
                return CityType.Slots;
            }            
            if ("loteria" == type)
            {
                return CityType.Loteria;
            }
            return CityType.Unknown;
        }

        /// <summary>
        /// Uses the same exact matching as ResolveType; any other string, including null, gives
        /// Unknown.
        /// </summary>
        private static CityCategory ResolveCategory(string category)
        {
            if (category == "bingo")
            {
                return CityCategory.Bingo;
            }
            if (category == "special")
            {
                return CityCategory.Special;
            }
            if (category == "slots")
            {
                return CityCategory.Slots;
            }
            if (category == "seasonal")
            {
                return CityCategory.Seasonal;
            }
            return CityCategory.Unknown;
        }

        /// <summary>
        /// Ordinal comparison; a null sub type gives false.
        /// </summary>
        private static bool CheckSeries(string citySubType)
        {
            return string.Equals(citySubType, "series");
        }

        /// <summary>
        /// The tooltip duration arrives in seconds; for example, 5 becomes a TimeSpan of five
        /// seconds. A null DTO maps to MergedCityInfo.Empty.
        /// </summary>
        private static MergedCityInfo ToMergedCityInfo(MergedCityInfoDto dto)
        {
            return dto != null 
                ? new MergedCityInfo(dto.isCityMerged,
                    TimeSpan.FromSeconds(dto.toolTipDurationInSeconds))
                : MergedCityInfo.Empty;
        }
    }
}

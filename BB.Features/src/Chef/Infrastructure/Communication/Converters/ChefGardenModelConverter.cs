/*
 * Builds chef garden domain models from server response DTOs. The full-garden Convert first builds
 * the seed botany, because every planted or ready spot looks up its seed by ingredient id in that
 * list. It then builds the field, the watering timers, the features grouped by trigger and the
 * rules. Spot DTOs are dispatched on a state string. Categories come from the current chef
 * session's restaurant, and seeds come from the list the caller passes in. Lookups that find no
 * category or seed throw ArgumentException with the session id in the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication.Dto.Garden;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.FeaturedSystem.Features;
using BB.Utils;
using BB.MonosyneExt;

namespace BB.Features.Chef.Infrastructure.Communication.Converters
{
    /// <summary>
    /// Класс конвертирует контейнеры с данными DTO API в модели чефа.
    /// </summary>
    internal class ChefGardenModelConverter : IChefGardenModelConverter
    {
        #region Константы

        /// <summary>
        /// Spot state strings sent by the server. The switch in CreateSpot compares them exactly,
        /// so a value that differs only in case falls to the default branch and throws.
        /// </summary>
        private const string Closed = "closed";
        private const string Empty = "empty";
        private const string Land = "land";
        private const string Sprout = "sprout";
        private const string Grow = "grow";
        private const string Final = "final";

        #endregion

        #region Поля

        /// <summary>
        /// Provides the restaurant's category dictionary for GetCategory and the session Id used in
        /// error messages.
        /// </summary>
        private readonly ChefSession _chefSession;
        private readonly IFeatureFactory _featureFactory;

        #endregion

        #region Конструктор

        public ChefGardenModelConverter(ChefSession chefSession, IFeatureFactory featureFactory)
        {
            _chefSession = chefSession;
            _featureFactory = featureFactory;
        }
        #endregion

        #region IChefGardenModelConverter

        public ChefGarden Convert(ChefGetGardenResponseDto response)
        {
            // The seeds are built first because the spot conversion on the next line resolves each
            // spot's seed against botany.Seeds.
            ChefGardenBotany botany = new ChefGardenBotany(response.seeds
                .SelectArray(CreateSeed));

            // Spot positions come from array order, so the first spot DTO gets position 1.
            ChefGardenField field = new ChefGardenField(Convert(response.spots, botany.Seeds), response.indexOfLastShownSpotWithAnimation);

            ChefGardenWatering watering = Convert(response.watering, response.Timestamp);

            ChefGardenFeatures features = CreateFeatures(response.features);

            ChefGardenRules rules = new ChefGardenRules(response.shouldShowDoubleMultiplierRules,
                response.shouldShowAutomaticWateringRules, response.shouldShowBoostArea, response.shouldShowBoosterInfoTooltip, response.shouldShowSecretSetUnlockedPopup);

            // Plain numeric cast, so the server's integer is taken as is without any check.
            ChefGardenTutorialState tutorialState = (ChefGardenTutorialState) response.tutorialState;

            return new ChefGarden(field, botany, watering, features, rules, tutorialState,
                response.impressions);
        }

        public ChefGardenWatering Convert(ChefGetGardenWateringResponseDto response)
        {
            return Convert(response.watering, response.Timestamp);
        }

        public ChefGardenWateringResult Convert(ChefGardenWateringDto wateringDto,
            ChefGardenSpotDto[] spotDtos, DateTime timestamp, IReadOnlyList<ChefGardenSeed> seeds)
        {
            ChefGardenWatering watering = Convert(wateringDto, timestamp);

            // ToList builds every spot here, so an unknown state or a missing seed throws inside
            // this call and not later.
            var spots = Convert(spotDtos, seeds).ToList();

            return new ChefGardenWateringResult(watering, spots);
        }

        public ChefGardenPlantedSpot Convert(ChefPlantSeedResponseDto response,
            int spotPosition, IReadOnlyList<ChefGardenSeed> seeds)
        {
            return CreatePlantedSpot(response.spot, spotPosition, seeds);
        }

        /// <summary>
        /// Returns only the spots whose id matches one of the previous empty spots. Each position
        /// is copied from that earlier spot instead of being taken from array order. For example,
        /// with previous spots id 7 at position 3 and id 9 at position 5, and response ids 9 and
        /// 11, the result is a single spot with id 9 at position 5. ToDictionary throws if two
        /// previous spots share an Id.
        /// </summary>
        public ChefGardenPlantedSpot[] Convert(ChefPlantSeedsResponseDto response, IEnumerable<ChefGardenEmptySpot> previousSpots, IReadOnlyList<ChefGardenSeed> seeds)
        {
            var spotPositions = previousSpots.ToDictionary(spot => spot.Id, spot => spot.Position);

            var plantedSpots = response.spots.Where(spotDto => spotPositions.ContainsKey(spotDto.id))
                .SelectArray(spotDto => CreatePlantedSpot(spotDto, spotPositions[spotDto.id], seeds));         

            return plantedSpots;
        }

        public ChefGardenEmptySpot Convert(ChefRemoveSeedResponseDto response, int spotPosition)
        {
            // The server's spot supplies only the id. The position is the one the caller already
            // knows.
            return CreateEmptySpot(response.spot, spotPosition);
        }

        public ChefGardenEmptySpot Convert(ChefCollectGardenIngredientResponseDto response,
            int spotPosition)
        {
            return CreateEmptySpot(response.spot, spotPosition);
        }

        public IEnumerable<ChefGardenSpot> Convert(
            IEnumerable<ChefGardenSpotDto> spots,
            IReadOnlyList<ChefGardenSeed> seeds)
        {
            // The result is deferred, so CreateSpot runs only when the sequence is enumerated, and
            // an exception appears at that point. Index 0 becomes position 1.
            return spots.Select((spotDto, index) => CreateSpot(spotDto, index + 1, seeds));
        }

        /// <summary>
        /// Each watering time from the DTO is converted with the response timestamp as reference,
        /// so that all four times and the promo end share one server clock.
        /// </summary>
        public static ChefGardenWatering Convert(ChefGardenWateringDto watering, System.DateTime timestamp)
        {
            return new ChefGardenWatering(watering.nextWateringTime.ToServerAdjustedDateTime(timestamp),
                watering.autoWateringEndTime.ToServerAdjustedDateTime(timestamp),
                watering.autoWateringTurnOnTime.ToServerAdjustedDateTime(timestamp),
                watering.doubleWateringEndTime.ToServerAdjustedDateTime(timestamp),
                CreatePromo(watering, timestamp)
            );
        }

        #endregion

        #region Приватные методы

        /// <summary>
        /// Вернуть семя.
        /// </summary>
        /// <param name="seedDto">Семя.</param>
        private ChefGardenSeed CreateSeed(ChefGardenSeedDto seedDto)
        {
            // GetCategory throws if the seed's opening category is not in the current restaurant.
            return new ChefGardenSeed(
                seedDto.ingredientId,
                seedDto.wateringCount, GetCategory(seedDto.openFromCategoryId), seedDto.name);
        }

        /// <summary>
        /// Создать грядку по Dto.
        /// </summary>
        /// <param name="spotDto">Информация о грядке.</param>
        /// <param name="position">Позиция грядки на поле.</param>
        /// <param name="seeds">Семена.</param>
        private ChefGardenSpot CreateSpot(ChefGardenSpotDto spotDto, int position, IReadOnlyList<ChefGardenSeed> seeds)
        {
            // Locked spots keep their opening category. Land, sprout and grow are growing stages
            // and go through CreatePlantedSpot. Final means ready to harvest. Any other string
            // throws ArgumentOutOfRangeException with parameter name "state".
            switch (spotDto.state)
            {
                // Грядка заблокирована
                case Closed:
                    return new ChefGardenLockedSpot(spotDto.id, position, GetCategory(spotDto.openFromCategoryId));

                // Грядка свободна
                case Empty:
                    return CreateEmptySpot(spotDto, position);

                // Грядка занята семенем, но не готово к пожатию
                case Land:
                case Sprout:
                case Grow:
                    return CreatePlantedSpot(spotDto, position, seeds);

                // Грядка занята семенем, готово к пожатию
                case Final:
                    // A ready spot needs its seed, so GetSeed throws if the ingredient id is not
                    // among the given seeds.
                    return new ChefGardenReadySpot(spotDto.id, position, GetSeed(spotDto.ingredientId, seeds));
                default:
                    throw new ArgumentOutOfRangeException(nameof(spotDto.state),
                        $"State {spotDto.state} is not supported.");
            }
        }

        /// <summary>
        /// Создать посаженную грядку по Dto.
        /// </summary>
        /// <param name="spotDto">Информация о грядке.</param>
        /// <param name="position">Позиция иконки грядки на поле.</param>
        /// <param name="seeds">Семена.</param>
        private ChefGardenPlantedSpot CreatePlantedSpot(ChefGardenSpotDto spotDto, int position, IReadOnlyList<ChefGardenSeed> seeds)
        {
            // Starts as Planted. Any state other than sprout or grow keeps that value. The
            // plant-seed Convert overloads call this method without filtering states, so a state
            // such as final arriving that way also becomes Planted.
            ChefGardenSpotState state = ChefGardenSpotState.Planted;
            switch (spotDto.state)
            {
                case Land:
                    state = ChefGardenSpotState.Planted;
                    break;
                case Sprout:
                    state = ChefGardenSpotState.Sprouted;
                    break;
                case Grow:
                    state = ChefGardenSpotState.Grown;
                    break;
            }
            // currentWateringCount is passed through unchanged.
            return new ChefGardenPlantedSpot(spotDto.id, state, position, GetSeed(spotDto.ingredientId, seeds), spotDto.currentWateringCount);
        }
        
        /// <summary>
        /// Создать пустую грядку по Dto.
        /// </summary>
        /// <param name="spotDto">Информация о грядке.</param>
        /// <param name="position">Позиция иконки грядки на поле.</param>
        private static ChefGardenEmptySpot CreateEmptySpot(ChefGardenSpotDto spotDto, int position)
        {
            return new ChefGardenEmptySpot(spotDto.id, position);
        }

        /// <summary>
        /// Создать особенности чефа по Dto.
        /// </summary>
        /// <param name="featureDtos">Информация об особенностях.</param>
        private ChefGardenFeatures CreateFeatures(IEnumerable<Features.FeaturedSystem.Dto.FeatureDto> featureDtos)
        {
            // ToList builds each feature model once, so the three trigger filters below do not
            // call the factory again.
            List<Features.FeaturedSystem.Features.Model.FeatureModel> features = featureDtos
                .Select(_featureFactory.Create)
                .ToList();

            // A feature with several of these triggers appears in each matching group. Features
            // with none of the three are left out of the result.
            var onGardenOpenFeatures = GetFeaturesByEventTrigger(features, EventTrigger.ChefGardenPageIsOpened); 
            var onDoubleWateringFeatures = GetFeaturesByEventTrigger(features, EventTrigger.ChefGardenBuyDoubleWatering);
            var onAutoWateringFeatures = GetFeaturesByEventTrigger(features, EventTrigger.ChefGardenBuyAutoWatering); 

            return new ChefGardenFeatures(onGardenOpenFeatures, onDoubleWateringFeatures, onAutoWateringFeatures);
        }

        private static IReadOnlyCollection<Features.FeaturedSystem.Features.Model.FeatureModel> GetFeaturesByEventTrigger(IEnumerable<Features.FeaturedSystem.Features.Model.FeatureModel> features, EventTrigger eventTrigger)
        {
            // ToArray fixes the filtered result at this point instead of leaving a deferred query.
            return features.Where(f => f.Events.Contains(eventTrigger)).ToArray();
        }

        /// <summary>
        /// Вернуть категорию по id.
        /// </summary>
        /// <param name="id">Идентификатор категории.</param>
        private CategoryModel GetCategory(int id)
        {
            // An unknown category id throws instead of returning null, so a bad server id stops
            // the whole conversion.
            if (!_chefSession.Restaurant.AllCategories.TryGetValue(id, out CategoryModel category))
            {
                throw new ArgumentException($"Category with id: {id} not found in restaurant #: {_chefSession.Id}.");
            }

            return category;
        }

        /// <summary>
        /// Вернуть семя по id.
        /// </summary>
        /// <param name="id">Идентификатор семени.</param>
        /// <param name="seeds">Семена.</param>
        private ChefGardenSeed GetSeed(int id, IEnumerable<ChefGardenSeed> seeds)
        {
            // This is a linear search, and the first seed with a matching Id wins.
            ChefGardenSeed seed = seeds.FirstOrDefault(s => s.Id == id);

            if (seed == null)
            {
                throw new ArgumentException($"Seed with id: {id} not found in botany, restaurant #: {_chefSession.Id}.");
            }

            return seed;

        }

        private static ChefGardenWateringPromo CreatePromo(ChefGardenWateringDto wateringDto,
            System.DateTime timestamp)
        {
            // With no promo in the DTO, the cooldown is zero seconds and the end time is built
            // from 0. The cooldown is in seconds, so a value of 90 gives a TimeSpan of 1 minute 30
            // seconds.
            var coolDown = wateringDto.promo?.wateringCoolDown ?? 0;
            var endTime =  wateringDto.promo?.expiredTime ?? 0;
            return new ChefGardenWateringPromo(TimeSpan.FromSeconds(coolDown),
                endTime.ToServerAdjustedDateTime(timestamp));
        }

        #endregion
    }
}

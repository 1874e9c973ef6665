/*
 * Declares the overloads that turn garden response DTOs into popup garden models. Every overload
 * is named Convert, so the argument types alone decide which one a call binds to. Overloads that
 * yield spots or watering results also take the seeds as an IReadOnlyList<ChefGardenSeed>, so a
 * caller needs the garden's seeds before converting them.
 */
using System;
using System.Collections.Generic;
using BB.Features.Chef.Infrastructure.Communication.Dto.Garden;
using BB.Features.Chef.Popup.Garden.Models;

namespace BB.Features.Chef.Infrastructure.Communication.Converters
{
	internal interface IChefGardenModelConverter
	{
        public ChefGarden Convert(ChefGetGardenResponseDto response);

        public ChefGardenWatering Convert(ChefGetGardenWateringResponseDto response);

        /// <summary>
        /// The watering overload gets its timestamp from the caller instead of reading a clock,
        /// together with the watering DTO and the spot DTOs.
        /// </summary>
        public ChefGardenWateringResult Convert(
            ChefGardenWateringDto wateringDto,
            ChefGardenSpotDto[] spotDtos,
            DateTime timestamp,
            IReadOnlyList<ChefGardenSeed> seeds
        );

        public ChefGardenPlantedSpot Convert(
            ChefPlantSeedResponseDto response,
            int spotPosition,
            IReadOnlyList<ChefGardenSeed> seeds
        );

        /// <summary>
        /// Batch planting receives the previous empty spots beside the response and returns an
        /// array of planted spots.
        /// </summary>
        public ChefGardenPlantedSpot[] Convert(
            ChefPlantSeedsResponseDto response,
            IEnumerable<ChefGardenEmptySpot> previousSpots,
            IReadOnlyList<ChefGardenSeed> seeds
        );

        /// <summary>
        /// Removing a seed and collecting an ingredient both convert to an empty spot at the given
        /// position.
        /// </summary>
        public ChefGardenEmptySpot Convert(
            ChefRemoveSeedResponseDto response,
            int spotPosition
        );

        public ChefGardenEmptySpot Convert(
            ChefCollectGardenIngredientResponseDto response,
            int spotPosition
        );

        public IEnumerable<ChefGardenSpot> Convert(
            IEnumerable<ChefGardenSpotDto> spots,
            IReadOnlyList<ChefGardenSeed> seeds
        );
    }
}

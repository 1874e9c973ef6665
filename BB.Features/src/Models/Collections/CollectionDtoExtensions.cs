/*
 * Builds a CollectionItem from a static-data DTO plus the per-player seen, collected and amount
 * values the caller supplies.
 */
using BB.Features.City.Models;
using BB.Features.Communication.StaticData.Dto;

namespace BB.Features.Models.Collections
{
    public static class CollectionDtoExtensions
    {
        public static CollectionItem ToCollection(this CollectionItemDto dto, bool isSeenByUser, bool isCollected, int amount)
        {
            // A collection_number of 0 or less falls back to city_level, e.g. 0 with city_level 3
            // gives 3; city_level also becomes the CityTier.
            int collectionNumber = dto.collection_number > 0 ? dto.collection_number : dto.city_level;

            return new CollectionItem(dto.id, dto.name, dto.description, dto.number, dto.cost, (CityTier) dto.city_level,
                dto.unicornable, isSeenByUser, isCollected, (CollectionGiftType) dto.gift, dto.shadow, dto.chest,
                (SlotsGameType) dto.slots_reference_id, amount, collectionNumber);
        }
    }
}

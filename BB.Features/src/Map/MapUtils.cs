/*
 * Converts map section DTOs into MapSectionModel objects, either one at a time or as a dictionary
 * keyed by section id.
 */
using System.Collections.Generic;
using BB.Features.Communication.StaticData.Dto;

namespace BB.Features.Map
{
    public static class MapUtils
    {
        public static IReadOnlyDictionary<int, MapSectionModel> ToDictionary(IEnumerable<MapSectionDto> sectionsDtos)
        {
            var sectionModelsById = new Dictionary<int, MapSectionModel>();
            foreach (var sectionsDto in sectionsDtos)
            {
                // Indexer assignment means a repeated id replaces the earlier model instead of
                // throwing.
                sectionModelsById[sectionsDto.id] = ToModel(sectionsDto);
            }

            return sectionModelsById;
        }

        public static MapSectionModel ToModel(MapSectionDto dto)
        {
            return new MapSectionModel(dto.asset, dto.order);
        }
    }
}

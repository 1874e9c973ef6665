/*
 * Map payload combining bingo section entries with island entries from other DTO namespaces.
 */
using BB.Features.Facelift.World.Islands.Dto;
using BB.Features.Communication.StaticData.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MapDto
    {
        public MapSectionDto[] bingo_sections;
        public IslandDto[] islands;
    }
}

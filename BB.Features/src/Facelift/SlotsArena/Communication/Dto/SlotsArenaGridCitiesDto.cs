/*
 * Raw grid entry from settings: the city id and its arena type as a string.
 */
namespace BB.Features.Facelift.SlotsArena.Communication.Dto
{
    public class SlotsArenaGridCitiesDto
    {
        public string type;
        public int cityId;
    }
}

/*
 * Raw grid setting payload holding the list of city entries.
 */
namespace BB.Features.Facelift.SlotsArena.Communication.Dto
{
    public class SlotsArenaGridSettingDto
    {
        public SlotsArenaGridCitiesDto[] cities;
    }
}

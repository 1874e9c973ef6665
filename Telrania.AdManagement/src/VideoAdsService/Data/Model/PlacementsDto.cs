/*
 * Response body of GetPlacementsAsync, holding the returned placement entries.
 */
namespace Telrania.AdManagement.VideoAdsService.Data.Model
{
    public class PlacementsDto
    {
        public PlacementDto[] placements;
    }
}

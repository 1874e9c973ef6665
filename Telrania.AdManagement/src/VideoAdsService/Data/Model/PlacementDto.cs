/*
 * One placement entry in the placements response, with its reward details.
 */
namespace Telrania.AdManagement.VideoAdsService.Data.Model
{
    public class PlacementDto
    {
        public string type;

        public string status;

        public float activeInSec;

        public string jobId;

        public RewardDto reward;
    }
}

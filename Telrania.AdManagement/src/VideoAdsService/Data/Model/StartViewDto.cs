/*
 * Start view response; its viewToken names the view in the later complete, cancel and fail
 * requests.
 */
namespace Telrania.AdManagement.VideoAdsService.Data.Model
{
    public class StartViewDto
    {
        public string viewToken;
    }
}

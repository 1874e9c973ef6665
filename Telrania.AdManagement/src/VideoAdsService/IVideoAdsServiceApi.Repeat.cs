/*
 * Declares asynchronous calls to fetch data for several placements, start a view for one
 * placement, and then complete, cancel or fail a view by its token.
 */
using System.Threading;
using System.Threading.Tasks;
using Telrania.AdManagement.VideoAdsService.Data.Model;

namespace Telrania.AdManagement.VideoAdsService
{
    public interface IVideoAdsServiceApi
    {
        Task<PlacementsDto> GetPlacementsAsync(string[] placements, CancellationToken token);
        Task<StartViewDto> StartViewAsync(string placement, CancellationToken token);
        /// <summary>
        /// These three calls identify the view by token rather than placement and return no result.
        /// </summary>
        Task CompleteViewAsync(string viewToken, CancellationToken token);
        Task CancelViewAsync(string viewToken, CancellationToken token);
        Task FailViewAsync(string viewToken, CancellationToken token);
    }
}

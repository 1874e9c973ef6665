/*
 * Video ads server calls: a placements query, plus one view per show. StartViewAsync opens the
 * view, and CompleteViewAsync, CancelViewAsync or FailViewAsync closes it using the returned
 * token. Every call takes a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Telrania.AdManagement.VideoAdsService.Data.Model;

namespace Telrania.AdManagement.VideoAdsService
{
    public interface IVideoAdsServiceApi
    {
        Task<PlacementsDto> GetPlacementsAsync(string[] placements, CancellationToken token);

        /// <exception cref="Melretix.Api.Exceptions.ApiResponseException"/>
        Task<StartViewDto> StartViewAsync(string placement, CancellationToken token);
        Task CompleteViewAsync(string viewToken, CancellationToken token);
        Task CancelViewAsync(string viewToken, CancellationToken token);
        Task FailViewAsync(string viewToken, CancellationToken token);
    }
}

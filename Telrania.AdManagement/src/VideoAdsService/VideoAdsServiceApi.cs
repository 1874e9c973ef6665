/*
 * Implements the video ads server API as HTTP requests through the HttpService it inherits. Each
 * method builds a path under /public/v1/, sends a GET or POST, and passes the response through
 * WrapWithApiExceptionsAsync. The placements and start view calls turn the response into a DTO
 * with ParseStringResponse, while the three view-closing calls only check the status. Placement
 * names and view tokens are inserted into the path as given.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Telrania.AdManagement.VideoAdsService.Data.Model;
using Melretix.Api;
using Melretix.Api.Extensions;
using Telrania.Http.Request;
using Telrania.Http.Response;
using Telrania.Serialization;
using XLog;

namespace Telrania.AdManagement.VideoAdsService
{
    /// <summary>
    /// Provides typed access to Video Ads Service API resources.
    /// </summary>
    public class VideoAdsServiceApi : ApiServiceBase, IVideoAdsServiceApi
    {
        private readonly Logger _log = PamLogFactory.GetLogger("VideoAdsServiceApi");

        public VideoAdsServiceApi(string serviceUrl, Telrania.Http.IHttpService httpService, IDtoFormatter dtoFormatter) 
            : base(serviceUrl, httpService, dtoFormatter)
        {
        }

        public async Task<PlacementsDto> GetPlacementsAsync(string[] placements, CancellationToken token)
        {
            // Each name becomes a repeated types parameter, e.g. ["a", "b"] gives
            // "placements?types=a&types=b". An empty array leaves "placements?" with no query, and
            // a null array makes Select throw ArgumentNullException.
            var placementsArg = placements.Select(p => $"types={p}");
            // The query string is appended after BuildUrl, so CompleteUrl sees only the path and
            // the trailing question mark.
            var relativeUri = BuildUrl("placements?") + string.Join("&", placementsArg);
            _log.Info("[GET] Make GetPlacements request " + relativeUri);

            var response = await HttpService.GetStringResponseAsync(
                    new HttpRequest(Telrania.Http.Request.HttpMethod.Get, relativeUri), token)
                .WrapWithApiExceptionsAsync(relativeUri)
                .ConfigureAwait(false);

            var dto = ParseStringResponse<PlacementsDto>(response);

            return dto;
        }

        public async Task<StartViewDto> StartViewAsync(string placement, CancellationToken token)
        {
            // For placement "p" this POSTs to /public/v1/placements/p/view, and the token in the
            // parsed body is what the later view calls need.
            var relativeUri = BuildUrl("placements/" + placement + "/view");
            _log.Info("[POST] Make StartView request " + relativeUri);

            var response = await HttpService.GetStringResponseAsync(
                    new HttpRequest(Telrania.Http.Request.HttpMethod.Post, relativeUri), token)
                .WrapWithApiExceptionsAsync(relativeUri)
                .ConfigureAwait(false);

            var dto = ParseStringResponse<StartViewDto>(response);

            return dto;
        }

        public async Task CompleteViewAsync(string viewToken, CancellationToken token)
        {
            var relativeUri = BuildUrl("views/" + viewToken + "/complete");
            _log.Info("[POST] Make CompleteView request " + relativeUri);

            var response = await HttpService.GetStringResponseAsync(
                    new HttpRequest(Telrania.Http.Request.HttpMethod.Post, relativeUri), token)
                .WrapWithApiExceptionsAsync(relativeUri)
                .ConfigureAwait(false);

            // Only 204 counts as success. Any other status that gets through the wrapper, such as
            // 200, throws ApiResponseException carrying the response.
            if (response.StatusCode != 204)
            {
                throw new Melretix.Api.Exceptions.ApiResponseException(response);
            }
        }

        public async Task CancelViewAsync(string viewToken, CancellationToken token)
        {
            var relativeUri = BuildUrl("views/" + viewToken + "/cancel");
            _log.Info("[POST] Make CancelView request " + relativeUri);

            var response = await HttpService.GetStringResponseAsync(
                    new HttpRequest(Telrania.Http.Request.HttpMethod.Post, relativeUri), token)
                .WrapWithApiExceptionsAsync(relativeUri)
                .ConfigureAwait(false);

            if (response.StatusCode != 204)
            {
                throw new Melretix.Api.Exceptions.ApiResponseException(response);
            }
        }

        public async Task FailViewAsync(string viewToken, CancellationToken token)
        {
            // The fail call posts to the view's error endpoint.
            var relativeUri = BuildUrl("views/" + viewToken + "/error");
            _log.Info("[POST] Make ErrorView request " + relativeUri);

            var response = await HttpService.GetStringResponseAsync(
                    new HttpRequest(Telrania.Http.Request.HttpMethod.Post, relativeUri), token)
                .WrapWithApiExceptionsAsync(relativeUri)
                .ConfigureAwait(false);

            if (response.StatusCode != 204)
            {
                throw new Melretix.Api.Exceptions.ApiResponseException(response);
            }
        }

        /// <summary>
        /// Every path gets the /public/v1/ prefix before being passed to CompleteUrl.
        /// </summary>
        private string BuildUrl(string path) => CompleteUrl("/public/v1/" + path);
    }
}

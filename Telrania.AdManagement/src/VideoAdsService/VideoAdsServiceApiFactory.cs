/*
 * Builds the concrete VideoAdsServiceApi on an HttpService made from the HttpClient factory
 * delegate, and returns it only as the interface.
 */
using System;
using System.Net.Http;
using Telrania.Http;
using Telrania.Serialization;

namespace Telrania.AdManagement.VideoAdsService
{
    public static class VideoAdsServiceApiFactory
    {
        public static IVideoAdsServiceApi CreateFromHttpClient(
            string baseUrl,
            Func<HttpClient> httpFactory,
            IDtoFormatter dtoFormatter)
        {
            var httpService = new HttpService(httpFactory);
            return new VideoAdsServiceApi(baseUrl, httpService, dtoFormatter);
        }
    }
}

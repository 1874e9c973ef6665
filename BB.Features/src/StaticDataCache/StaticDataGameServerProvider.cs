/*
 * Gets static data from the game server API by sending the local version. It reports not-modified
 * when the returned version equals the local one; otherwise it returns the data and raw body with
 * an empty Last-Modified.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication.StaticData;
using BB.Features.Communication.StaticData.Model;

namespace BB.Features.StaticDataCache
{
    public class StaticDataGameServerProvider : IStaticDataProvider
    {
        private readonly IStaticDataApi _staticDataApi;

        public StaticDataGameServerProvider(IStaticDataApi staticDataApi)
        {
            _staticDataApi = staticDataApi;
        }

        public async Task<StaticDataProviderResult> GetAsync(string localVersion, string lastModified, CancellationToken token)
        {
            var response = await _staticDataApi.GetAsync(localVersion);
            // A null localVersion never equals the returned version, so the result counts as
            // modified.
            return response.GetResult().Data.version.Equals(localVersion)
                ? StaticDataProviderResult.AsNotModified()
                : StaticDataProviderResult.AsModified(response.GetResult().Data, response.HttpResponse.GetResult(), string.Empty);
        }
    }
}

/*
 * Fetches static data asynchronously from the local version and last-modified strings plus a
 * cancellation token, and answers with a StaticDataProviderResult.
 */
using System.Threading.Tasks;
using BB.Features.Communication.StaticData.Model;
using Core;

namespace BB.Features.StaticDataCache
{
    public interface IStaticDataProvider
    {
        Task<StaticDataProviderResult> GetAsync(string localVersion, string lastModified, System.Threading.CancellationToken token);
    }
}

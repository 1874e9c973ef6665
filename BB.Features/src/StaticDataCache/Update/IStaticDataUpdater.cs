/*
 * Runs the static data update asynchronously; the token lets callers cancel it.
 */
using System.Threading.Tasks;

namespace BB.Features.StaticDataCache.Update
{
    public interface IStaticDataUpdater
    {
        Task UpdateAsync(System.Threading.CancellationToken token);
    }
}

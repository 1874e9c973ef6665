/*
 * Single asynchronous entry point for updating static data, which the token can cancel.
 */
using System.Threading.Tasks;

namespace BB.Features.StaticDataCache
{
    public interface IStaticDataFacade
    {
        Task UpdateAsync(System.Threading.CancellationToken token);
    }
}

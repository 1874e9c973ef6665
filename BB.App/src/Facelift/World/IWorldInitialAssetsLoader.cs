/*
 * Declares one cancellable async load that returns a LoadResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Map.Sections;

namespace BB.App.Facelift.World
{
    public interface IWorldInitialAssetsLoader
    {
        Task<LoadResult> LoadAsync(CancellationToken token);
    }
}

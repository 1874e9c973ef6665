/*
 * Factory for the world, island, clouds, loading-fog and islands-scroll views, where islands and
 * clouds are built from an IslandModel. Those two can also be created asynchronously with a
 * cancellation token. In that case the view comes wrapped in an IOperationResult rather than
 * returned directly.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Facelift.World.Islands.Models;
using Core;

namespace BB.App.Facelift.World.View
{
    public interface IWorldViewFactory
    {
        IWorldView CreateWorld();
        IIslandView CreateIsland(IslandModel model);
        ICloudsView CreateClouds(IslandModel model);
        ILoadingFogView CreateLoadingFog();
        IIslandsScrollView CreateIslandsScroll();

        Task<IOperationResult<IIslandView>> CreateIslandAsync(IslandModel model, CancellationToken token);
        Task<IOperationResult<ICloudsView>> CreateCloudsAsync(IslandModel model, CancellationToken token);
    }
}

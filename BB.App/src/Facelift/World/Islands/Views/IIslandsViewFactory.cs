/*
 * Builds the island-screen views. An island can be made synchronously, or asynchronously with a
 * cancellation token, in which case the result comes wrapped in an OperationResult.
 * CreateIslandsScroll receives a capacity up front.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Facelift.World.Islands.Models;
using Core;

namespace BB.App.Facelift.World.Islands.Views
{
    public interface IIslandsViewFactory
    {
        IIslandView CreateIsland(IslandModel model);
        IIslandsLoadingFogView CreateIslandsLoadingFog();
        IIslandsScrollView CreateIslandsScroll(int capacity);
        Task<OperationResult<IIslandView>> CreateIslandAsync(IslandModel model, CancellationToken token);
        IIslandBackgroundView CreateIslandBackground();
        IIslandAnchorsView CreateIslandAnchors();
    }
}

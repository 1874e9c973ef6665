/*
 * Island asset bundle loader. It checks whether an island is downloaded, queues islands with
 * Enqueue, loads the queue cancellably, and raises Loaded with an IslandModel.
 */
namespace BB.Features.Facelift.World.Islands
{
    using BB.Features.Facelift.World.Islands.Models;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public interface IIslandAssetBundleLoader
    {
        bool IsIslandDownloaded(IslandModel model);
        event Action<IslandModel> Loaded;

        void Enqueue(IslandModel model);
        Task LoadQueuedAsync(CancellationToken token);
    }
}

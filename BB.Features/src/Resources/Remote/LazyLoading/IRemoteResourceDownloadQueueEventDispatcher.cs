/*
 * Announces that a bundle has begun processing, or has finished with a given ProcessState.
 */
namespace BB.Features.Resources.Remote.LazyLoading
{
    public interface IRemoteResourceDownloadQueueEventDispatcher
    {
        void NotifyItemProcessing(string bundleId);
        void NotifyItemProcessed(string bundleId, ProcessState processState);
    }
}

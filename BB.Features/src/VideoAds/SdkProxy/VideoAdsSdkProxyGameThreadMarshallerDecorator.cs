/*
 * Decorates a video ads SDK proxy so that initialize, load and show run on the game thread's task
 * scheduler. Placement lookup and the loaded check are passed straight through on the caller's
 * thread. Each marshalled call returns a task that completes when the inner proxy's task
 * completes.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.VideoAds.Models;
using Monosyne.Threading;

namespace BB.Features.VideoAds.SdkProxy
{
    internal sealed class VideoAdsSdkProxyGameThreadMarshallerDecorator : IVideoAdsSdkProxy
    {
        private readonly IVideoAdsSdkProxy _videoAdsSdkProxy;
        private readonly TaskFactory _gameThreadTaskFactory;

        public VideoAdsSdkProxyGameThreadMarshallerDecorator(IVideoAdsSdkProxy videoAdsSdkProxy, IThreadEnvironment gameThreadEnvironment)
        {
            _videoAdsSdkProxy = videoAdsSdkProxy;
            // Every task this factory starts is queued on the game thread's scheduler.
            _gameThreadTaskFactory = new TaskFactory(gameThreadEnvironment.TaskScheduler);
        }

        public Task InitializeAsync(CancellationToken token)
        {
            // StartNew yields a Task<Task>, and Unwrap turns it into a task that completes with
            // the inner call. The token passed to StartNew only prevents the call from starting,
            // while the inner call receives the same token to cancel its own work.
            return _gameThreadTaskFactory.StartNew(() => _videoAdsSdkProxy.InitializeAsync(token), token).Unwrap();
        }

        public Task<VideoAdsPlacementModel[]> GetPlacementsAsync(string[] placements, CancellationToken token)
        {
            return _videoAdsSdkProxy.GetPlacementsAsync(placements, token);
        }

        public bool IsVideoAdLoaded(string placementName)
        {
            return _videoAdsSdkProxy.IsVideoAdLoaded(placementName);
        }

        public Task<VideoAdModel> LoadVideoAdAsync(VideoAdsPlacementModel placementModel, CancellationToken token)
        {
            return _gameThreadTaskFactory.StartNew(() => _videoAdsSdkProxy.LoadVideoAdAsync(placementModel, token), token).Unwrap();
        }

        public Task<ShowVideoAdResultModel> ShowVideoAdAsync(VideoAdModel videoAdModel, CancellationToken token)
        {
            return _gameThreadTaskFactory.StartNew(() => _videoAdsSdkProxy.ShowVideoAdAsync(videoAdModel, token), token).Unwrap();
        }
    }
}

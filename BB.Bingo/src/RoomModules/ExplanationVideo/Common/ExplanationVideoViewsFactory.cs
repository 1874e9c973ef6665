/*
 * Builds the explanation-video views. The popup and the info page each get a view resource plus a
 * configured video player, which are created together and then joined. The tooltip is a plain
 * resource with no player. All view paths come from the path resolver, and each result carries
 * cancellation so callers can return early.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomModules.ExplanationVideo.Tooltip;
using BB.Bingo.RoomModules.ExplanationVideo.VideoPopup;
using BB.Features.Analytics.GameInstrumentation.Video;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Settings;
using BB.Features.Video.Player;
using BB.UnitOfWork;
using Core;

namespace BB.Bingo.RoomModules.ExplanationVideo.Common
{
    internal class ExplanationVideoViewsFactory : IExplanationVideoViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IExplanationVideoPathResolver _explanationVideoPathResolver;
        private readonly IVideoPlayerInstrumentationFactory _videoPlayerInstrumentationFactory;
        private readonly SoundSettings _soundSettings;
        private readonly IBingoSession _bingoSession;
        private readonly ICreateVideoPlayerCommand _createVideoPlayerCommand;

        public ExplanationVideoViewsFactory(
            ICreateResourceCommand createResourceCommand,
            IExplanationVideoPathResolver explanationVideoPathResolver,
            IVideoPlayerInstrumentationFactory videoPlayerInstrumentationFactory,
            SoundSettings soundSettings,
            IBingoSession bingoSession,
            ICreateVideoPlayerCommand createVideoPlayerCommand)
        {
            _createResourceCommand = createResourceCommand;
            _explanationVideoPathResolver = explanationVideoPathResolver;
            _videoPlayerInstrumentationFactory = videoPlayerInstrumentationFactory;
            _soundSettings = soundSettings;
            _bingoSession = bingoSession;
            _createVideoPlayerCommand = createVideoPlayerCommand;
        }

        /// <summary>
        /// The lambda attaches the created player to the popup once both exist.
        /// </summary>
        public Task<OperationResult<IExplanationVideoPopupView>> CreatePopupAsync(CancellationToken token)
        {
            return CreateExplanationVideoViewAsync<IExplanationVideoPopupView>(
                _explanationVideoPathResolver.ResolveExplanationPopupViewPath(),
                (v, p) => v.SetVideoPlayerView(p), token);
        }

        /// <summary>
        /// Same flow as the popup, but it loads the embedded info-page resource.
        /// </summary>
        public Task<OperationResult<RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages.IExplanationVideoInfoPage>>
            CreateInfoPageAsync(CancellationToken token)
        {
            return CreateExplanationVideoViewAsync<RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages.IExplanationVideoInfoPage>(
                _explanationVideoPathResolver.ResolveInfoPageViewPath(), (v, p) => v.SetVideoPlayerView(p), token);
        }

        /// <summary>
        /// Tooltip creation skips the paired-creation path because the tooltip has no video player.
        /// </summary>
        public Task<OperationResult<IExplanationVideoTooltipView>> CreateTooltipAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IExplanationVideoTooltipView>(
                _explanationVideoPathResolver.ResolveTooltipViewPath(), DownloadSettings.Default, token);
        }

        /// <summary>
        /// The setVideoPlayerAction delegate lets one routine serve view types whose
        /// SetVideoPlayerView comes from different interfaces.
        /// </summary>
        private async Task<OperationResult<TView>> CreateExplanationVideoViewAsync<TView>(
            string path, System.Action<TView, IVideoPlayerView> setVideoPlayerAction, CancellationToken token)
            where TView : IContentView
        {
            // The view resource and the player are both created through CreateAllOrDisposeAsync.
            // The result is either cancelled or holds the pair of created objects.
            var createViewTask = TransactionsFacade.CreateAllOrDisposeAsync(
                () => _createResourceCommand.ExecuteAsync<TView>(path, DownloadSettings.Default, token),
                () => CreateVideoPlayerViewAsync(token), token);

            var creationResult = await createViewTask;

            // On cancellation an empty result is returned, and neither object is wired or handed
            // to the caller.
            if (creationResult.IsCancelled)
                return new OperationResult<TView>();

            (TView explanationVideoView, IVideoPlayerView videoPlayerView) = creationResult.Result;

            // The player is attached only after both creations have finished, so the view is never
            // given a missing player.
            setVideoPlayerAction.Invoke(explanationVideoView, videoPlayerView);

            return new OperationResult<TView>(explanationVideoView);
        }

        private async Task<OperationResult<IVideoPlayerView>> CreateVideoPlayerViewAsync(CancellationToken cancellationToken)
        {
            // The player type is fixed here, and every explanation-video player uses it.
            const VideoPlayerType videoPlayerType = VideoPlayerType.ExoPlayer;

            var videoViewResult = await _createVideoPlayerCommand.ExecuteAsync(videoPlayerType, cancellationToken);

            // The cancelled result is passed straight through so the paired creation sees the
            // cancellation.
            if (videoViewResult.IsCancelled)
                return videoViewResult;

            IVideoPlayerView videoPlayerView = videoViewResult.Result;

            // Analytics for this player are tagged as an "Other" video with the current city's id
            // converted to ulong.
            videoPlayerView.VideoPlayerInstrumentation
                = _videoPlayerInstrumentationFactory.Create(VideoType.Other, (ulong)_bingoSession.City.Id);

            // Mute reflects the sound setting only at creation time.
            videoPlayerView.Mute = !_soundSettings.SoundEnabled;
            // Setting the URL here means each view's player already points at the same video file
            // when it is attached.
            videoPlayerView.Url = _explanationVideoPathResolver.ResolveVideoAssetPath();

            return videoViewResult;
        }
    }
}

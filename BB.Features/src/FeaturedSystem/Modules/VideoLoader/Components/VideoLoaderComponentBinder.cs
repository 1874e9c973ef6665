/*
 * Turns a VideoLoaderComponent into a video view in two phases. Preloading wraps the component in
 * a PreloadVideoLoaderComponentModel and hands it to the video preloader, which prepares a player
 * of the component's type and records whether that worked. Binding works from the preload model,
 * whose Component is cast back to VideoLoaderComponent. It takes a player view from the
 * preloaded-player command, sizes it to the container node and attaches instrumentation keyed by
 * feature and group id. It then sets the URL and mute state and adds the view under the container.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Analytics.GameInstrumentation.Video;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.VideoLoader.Preloading;
using BB.Features.FeaturedSystem.Preloading;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.FeaturedSystem.Views;
using BB.Features.Video;
using BB.Features.Video.Player;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.FeaturedSystem.Modules.VideoLoader.Components
{
    public class VideoLoaderComponentBinder : ComponentBinderBase<VideoLoaderComponent>
    {
        private readonly IFeaturedSystemUriResolver _featuredSystemUriResolver;
        private readonly IVideoPlayerInstrumentationFactory _videoPlayerInstrumentationFactory;
        private readonly VideoSettings _videoSettings;
        private readonly ICreateVideoPlayerCommand _createVideoPlayerCommand;
        private readonly ICreatePreloadedVideoPlayerCommand _createPreloadedVideoPlayerCommand;
        private readonly IVideoLoaderComponentPreloader _videoLoaderComponentPreloader;

        public VideoLoaderComponentBinder(
            IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings, 
            IFeaturedSystemUriResolver featuredSystemUriResolver,
            IVideoPlayerInstrumentationFactory videoPlayerInstrumentationFactory,
            VideoSettings videoSettings,
            ICreateVideoPlayerCommand createVideoPlayerCommand, 
            ICreatePreloadedVideoPlayerCommand createPreloadedVideoPlayerCommand, 
            IVideoLoaderComponentPreloader videoLoaderComponentPreloader) : base(
            ComponentType.VideoLoader, featuredSystemPreloadingSettings)
        {
            _featuredSystemUriResolver = featuredSystemUriResolver;
            _videoPlayerInstrumentationFactory = videoPlayerInstrumentationFactory;
            _videoSettings = videoSettings;
            _createVideoPlayerCommand = createVideoPlayerCommand;
            _createPreloadedVideoPlayerCommand = createPreloadedVideoPlayerCommand;
            _videoLoaderComponentPreloader = videoLoaderComponentPreloader;
        }

        /// <summary>
        /// CancellationToken.None is passed, so this preload is never cancelled from here. The
        /// returned model reports IsReady only if the preloader set IsVideoPlayerPreloaded.
        /// </summary>
        protected override async Task<PreloadComponentModel> OnPreloadAsync(VideoLoaderComponent component)
        {
            var preloadComponentModel = new PreloadVideoLoaderComponentModel(component);
            await _videoLoaderComponentPreloader.PreloadAsync(preloadComponentModel, CancellationToken.None);
            return preloadComponentModel;
        }

        protected override void OnBind(PreloadComponentModel preloadComponent, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            // The cast assumes the preload model wraps a VideoLoaderComponent; any other component
            // class would throw InvalidCastException.
            var videoLoaderModel = (VideoLoaderComponent)preloadComponent.Component;
            var createVideoPlayerResult =
                _createPreloadedVideoPlayerCommand.Execute(videoLoaderModel.PlayerType);
            // A cancelled player creation becomes a ComponentLoadException naming the component
            // type and player type, and no view is added to the container.
            if (createVideoPlayerResult.IsCancelled)
            {
                throw new ComponentLoadException(videoLoaderModel.Type,
                    $"Can not create video player view by type {videoLoaderModel.PlayerType}");
            }

            var videoView = createVideoPlayerResult.Result;
            // The target node is looked up by component type and component name.
            var videoContainerNode = viewFacade.GetVideoContainerNode(videoLoaderModel.Type, videoLoaderModel.Name);
            string url = GetVideoUrl(videoLoaderModel);
            var videoPlayerInstrumentation =
                _videoPlayerInstrumentationFactory.CreateWithGroupId(
                    VideoType.FeaturedSystemVideo,
                    videoLoaderModel.FeatureId,
                    videoLoaderModel.InstrumentationGroupId);

            // The video takes the size of the container's bounding rect, so the container's layout
            // decides the video dimensions.
            videoView.Size = videoContainerNode.BoundingRect.Size();
            videoView.VideoPlayerInstrumentation = videoPlayerInstrumentation;
            videoView.Url = url;
            // When sound is disabled in VideoSettings, the view starts muted.
            videoView.Mute = !_videoSettings.SoundEnabled;
            // The view is attached only after its size, instrumentation, URL and mute state have
            // been set.
            videoContainerNode.AddChild(videoView);
        }

        /// <summary>
        /// Bink URLs pass through ResolveVideo and Hls URLs are returned verbatim. Any other player
        /// type throws ArgumentOutOfRangeException, which propagates out of OnBind.
        /// </summary>
        private string GetVideoUrl(VideoLoaderComponent component)
        {
            switch (component.PlayerType)
            {
                case VideoPlayerType.Bink:
                    return _featuredSystemUriResolver.ResolveVideo(component.Url);
                case VideoPlayerType.Hls:
                    return component.Url;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}

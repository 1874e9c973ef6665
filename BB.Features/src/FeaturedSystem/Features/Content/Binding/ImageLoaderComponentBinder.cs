/*
 * Binds an image-loader component by dispatching on its asset type. Lib images load straight from
 * their path through the remote resource loader. Web images go to the first ISetupAsset whose
 * CanSetup accepts the path. Promos split again into video, SWF scene or plain remote asset.
 * Featured and NoAsset only log, and an unknown asset type throws. Only the promo path can return
 * a pending task; every other branch finishes synchronously.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Analytics.GameInstrumentation.Video;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Views;
using BB.Features.Video;
using BB.Features.Video.Player;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public class ImageLoaderComponentBinder : ComponentBinderBase<ImageLoaderComponent>
    {
        private static readonly XLog.Logger Log = FeaturedSystemFeature.GetLogger(nameof(ImageLoaderComponentBinder));

        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly IFeaturedSystemUriResolver _featuredSystemUriResolver;
        private readonly IFeaturedViewProvider _featuredViewProvider;
        /// <summary>
        /// Tried in array order for Web assets: the first handler whose CanSetup returns true wins,
        /// so order matters if two handlers accept the same path.
        /// </summary>
        private readonly ISetupAsset[] _setupAssets;
        private readonly IVideoPlayerInstrumentationFactory _videoPlayerInstrumentationFactory;
        /// <summary>
        /// Controls promo video in two ways: VideoEnabled allows or skips video entirely, and
        /// SoundEnabled sets the player's mute flag.
        /// </summary>
        private readonly VideoSettings _videoSettings;
        private readonly ICreateVideoPlayerCommand _createVideoPlayerCommand;

        public ImageLoaderComponentBinder(IRemoteResourceLoader remoteResourceLoader, IFeaturedSystemUriResolver featuredSystemUriResolver, IFeaturedViewProvider featuredViewProvider,
            ISetupAsset[] setupAssets, IVideoPlayerInstrumentationFactory videoPlayerInstrumentationFactory,
            VideoSettings videoSettings, ICreateVideoPlayerCommand createVideoPlayerCommand)
            : base(ComponentType.ImageLoader)
        {
            _remoteResourceLoader = remoteResourceLoader;
            _featuredSystemUriResolver = featuredSystemUriResolver;
            _featuredViewProvider = featuredViewProvider;
            _setupAssets = setupAssets;
            _videoPlayerInstrumentationFactory = videoPlayerInstrumentationFactory;
            _videoSettings = videoSettings;
            _createVideoPlayerCommand = createVideoPlayerCommand;
        }

        protected override Task OnBindAsync(ImageLoaderComponent component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            switch (component.AssetType)
            {
                case ComponentAssetType.Lib:
                    // Lib images pass the image path unchanged, whereas promo remote images are
                    // resolved to an asset URL first.
                    viewFacade.SetupRemoteLoader(component.Name, component.Image, _remoteResourceLoader);
                    break;
                case ComponentAssetType.Web:
                    SetupWebAssetType(component, viewFacade);
                    break;
                case ComponentAssetType.Featured:
                    Log.Warn($"{component.AssetType} is not supported");
                    break;
                case ComponentAssetType.Promos:
                    // Returned directly, so the caller awaits the promo setup, which may load a
                    // scene or create a video player.
                    return SetupPromoAssetTypeAsync(component, viewFacade);
                case ComponentAssetType.NoAsset:
                    Log.Debug("Component has no asset");
                    break;

                default:
                    throw new ArgumentOutOfRangeException($"{component.AssetType}");
            }

            return Task.CompletedTask;
        }

        private Task SetupPromoAssetTypeAsync(ImageLoaderComponent component, IFeaturedViewFacade viewFacade)
        {
            // A path ending in ".mp4" is treated as video. The check is case-sensitive, so ".MP4"
            // falls through to the SWF and remote checks. When video is disabled the component is
            // skipped without a log.
            if (component.Image.EndsWith(".mp4"))
            {
                if (!_videoSettings.VideoEnabled)
                {
                    return Task.CompletedTask;
                }

                return SetupVideoAsync(component, viewFacade);
            }

            // Checked only after the video case, so no path is handled as both video and SWF.
            if (FeatureSystemAssetsMapping.IsSwfAsset(component.Image))
            {
                return SetupSwfAssetLoaderAsync(component, viewFacade);
            }

            // Any other promo path is resolved to a full asset URL and loaded as a remote image.
            SetupRemoteAssetLoader(component, viewFacade);
            return Task.CompletedTask;
        }

        private async Task SetupVideoAsync(ImageLoaderComponent component, IFeaturedViewFacade viewFacade)
        {
            var videoPlayerPath = FeaturedSystemHelper.ChangeVideoFileExtension(component.Image);
            var videoUrl = _featuredSystemUriResolver.ResolveVideo(videoPlayerPath);
            var videoPlayerInstrumentation =
                _videoPlayerInstrumentationFactory.Create(VideoType.FeaturedSystemVideo,
                    component.FeatureId);
            // Fetched before the player is created because the container's bounding rect gives the
            // player its size.
            var containerNode = viewFacade.GetVideoContainerNode(ComponentType.ImageLoader, component.Name);

            // If the player creation is cancelled, the operation is disposed if completed and a
            // ComponentLoadException is thrown, so the bind fails instead of leaving an empty
            // container.
            var videoPlayerViewOperation = await _createVideoPlayerCommand.ExecuteAsync(VideoPlayerType.Bink, CancellationToken.None);
            if (videoPlayerViewOperation.IsCancelled)
            {
                videoPlayerViewOperation.DisposeIfCompleted();
                throw new ComponentLoadException(component.Type, "Can not create video player view by type Bik");
            }

            var videoPlayer = videoPlayerViewOperation.Result;
            // Size, instrumentation, URL and mute are all set before the player is added to the
            // container; mute is the inverse of SoundEnabled.
            videoPlayer.Size = containerNode.BoundingRect.Size();
            videoPlayer.VideoPlayerInstrumentation = videoPlayerInstrumentation;
            videoPlayer.Url = videoUrl;
            videoPlayer.Mute = !_videoSettings.SoundEnabled;

            containerNode.AddChild(videoPlayer);
        }

        private Task SetupSwfAssetLoaderAsync(ImageLoaderComponent component, IFeaturedViewFacade viewFacade)
        {
            // Strips the SWF postfix, if present, to get the project path, which the view loads
            // through the featured view provider; the facade's task is returned as the bind task.
            string projectPath = FeaturedSystemHelper.StripSwfPostfixIfAny(component.Image);
            return viewFacade.SetupRemoteAssetAsync(component.Name, projectPath, _featuredViewProvider);
        }

        private void SetupRemoteAssetLoader(ImageLoaderComponent component, IFeaturedViewFacade viewFacade)
        {
            string baseUrl = _featuredSystemUriResolver.ResolveAsset(component.Image);
            viewFacade.SetupRemoteLoader(component.Name, baseUrl, _remoteResourceLoader);
        }

        private void SetupWebAssetType(ImageLoaderComponent component, IFeaturedViewFacade viewFacade)
        {
            // If no ISetupAsset accepts the path, only a warning is logged and the component stays
            // unbound.
            var asset = _setupAssets.FirstOrDefault(s => s.CanSetup(component.Image));
            if (asset != null)
            {
                asset.Setup(component, viewFacade);
                return;
            }

            Log.Warn("Can't setup component id " + component.Name + " with " + component.Image);
        }
    }
}

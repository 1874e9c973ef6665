/*
 * Binds ImageLoader components to their views in two ways. The first is a preload path, where
 * OnPreloadAsync builds a preload model and the synchronous OnBind consumes it. The second is a
 * direct async path, OnBindAsync, which loads while binding. Both give a component's asset model
 * priority, then branch on the asset type: library images go straight to the remote loader, web
 * images go to the first accepting ISetupAsset, and promo images become a video, an SWF asset or a
 * remote image. Video setup is skipped when video is disabled, and a cancelled player creation
 * throws ComponentLoadException.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Analytics.GameInstrumentation.Video;
using BB.Features.City;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Modules.ImageLoader.Assets;
using BB.Features.FeaturedSystem.Modules.ImageLoader.Preloading;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.FeaturedSystem.Views;
using BB.Features.Video;
using BB.Features.Video.Player;
using BB.Utils;
using Core.Utils;
using XLog;

namespace BB.Features.FeaturedSystem.Modules.ImageLoader.Components
{
    public class ImageLoaderComponentBinder : ComponentBinderBase<ImageLoaderComponent>
    {
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(ImageLoaderComponentBinder));

        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly IFeaturedSystemUriResolver _featuredSystemUriResolver;
        private readonly IFeaturedViewProvider _featuredViewProvider;
        /// <summary>
        /// These are tried in array order for web images; the first whose CanSetup accepts the path
        /// handles it.
        /// </summary>
        private readonly ISetupAsset[] _setupAssets;
        private readonly IVideoPlayerInstrumentationFactory _videoPlayerInstrumentationFactory;
        private readonly VideoSettings _videoSettings;
        private readonly ICreateVideoPlayerCommand _createVideoPlayerCommand;
        private readonly ICreatePreloadedVideoPlayerCommand _createPreloadedVideoPlayerCommand;
        private readonly ICreatePreloadedFeaturedViewCommand _createPreloadedFeaturedViewCommand;
        private readonly IImageLoaderComponentPreloader _imageLoaderComponentPreloader;

        public ImageLoaderComponentBinder(IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings,
            IRemoteResourceLoader remoteResourceLoader,
            IFeaturedSystemUriResolver featuredSystemUriResolver,
            IFeaturedViewProvider featuredViewProvider,
            ISetupAsset[] setupAssets,
            IVideoPlayerInstrumentationFactory videoPlayerInstrumentationFactory,
            VideoSettings videoSettings,
            ICreateVideoPlayerCommand createVideoPlayerCommand,
            ICreatePreloadedVideoPlayerCommand createPreloadedVideoPlayerCommand,
            ICreatePreloadedFeaturedViewCommand createPreloadedFeaturedViewCommand,
            IImageLoaderComponentPreloader imageLoaderComponentPreloader)
            : base(ComponentType.ImageLoader, featuredSystemPreloadingSettings)
        {
            _remoteResourceLoader = remoteResourceLoader;
            _featuredSystemUriResolver = featuredSystemUriResolver;
            _featuredViewProvider = featuredViewProvider;
            _setupAssets = setupAssets;
            _videoPlayerInstrumentationFactory = videoPlayerInstrumentationFactory;
            _videoSettings = videoSettings;
            _createVideoPlayerCommand = createVideoPlayerCommand;
            _createPreloadedVideoPlayerCommand = createPreloadedVideoPlayerCommand;
            _createPreloadedFeaturedViewCommand = createPreloadedFeaturedViewCommand;
            _imageLoaderComponentPreloader = imageLoaderComponentPreloader;
        }

        /// <summary>
        /// Wraps the component in a preload model and lets the preloader fill it. Passing
        /// CancellationToken.None means this preload is never cancelled. The returned model is the
        /// one OnBind casts back.
        /// </summary>
        protected override async Task<PreloadComponentModel> OnPreloadAsync(ImageLoaderComponent component)
        {
            var preloadImageLoaderModel = new PreloadImageLoaderComponentModel(component);
            await _imageLoaderComponentPreloader.PreloadAsync(preloadImageLoaderModel, System.Threading.CancellationToken.None);
            return preloadImageLoaderModel;
        }

        protected override void OnBind(PreloadComponentModel preloadComponent, IFeaturedViewFacade viewFacade,
            IComponentsBindingContext bindingContext)
        {
            // The cast requires the model built by OnPreloadAsync; any other PreloadComponentModel
            // subtype throws InvalidCastException here.
            var preloadImageLoaderModel = (PreloadImageLoaderComponentModel) preloadComponent;
            var component = preloadImageLoaderModel.ImageLoaderComponent;

            // A preloaded asset model takes priority over the asset type. Creating the view is
            // deferred to a callback that the facade invokes.
            if (preloadImageLoaderModel.HasAssetModel)
            {
                viewFacade.SetupRemoteAsset(component.Name, () => _createPreloadedFeaturedViewCommand.Execute(component.AssetModel));
                return;
            }

            // Unknown enum values throw, so a new ImageLoaderAssetType needs a case both here and
            // in OnBindAsync.
            switch (component.AssetType)
            {
                case ImageLoaderAssetType.Lib:
                    viewFacade.SetupRemoteLoader(component.Name, component.Image, _remoteResourceLoader);
                    break;
                case ImageLoaderAssetType.Web:
                    SetupWebAssetType(component, viewFacade);
                    break;
                case ImageLoaderAssetType.Promos:
                {
                    // The promo setup here relies on the flags and player type computed during
                    // preloading instead of re-checking the image path.
                    SetupPromoAssetType(preloadImageLoaderModel, viewFacade);
                    break;
                }
                case ImageLoaderAssetType.NoAsset:
                    Log.Debug($"Component has no asset");
                    break;
                default:
                    throw new ArgumentOutOfRangeException($"{component.AssetType}");
            }
        }

        protected override Task OnBindAsync(ImageLoaderComponent component, IFeaturedViewFacade viewFacade,
            IComponentsBindingContext bindingContext)
        {
            // Without preloading, a non-null asset model is loaded asynchronously through the view
            // provider, and nothing else is set up.
            if (component.AssetModel != null)
            {
                return viewFacade.SetupRemoteAssetAsync(component.Name, component.AssetModel, _featuredViewProvider);
            }

            switch (component.AssetType)
            {
                case ImageLoaderAssetType.Lib:
                    viewFacade.SetupRemoteLoader(component.Name, component.Image, _remoteResourceLoader);
                    break;
                case ImageLoaderAssetType.Web:
                    SetupWebAssetType(component, viewFacade);
                    break;
                case ImageLoaderAssetType.Promos:
                    // Only the promo case can return a pending task; the other cases finish
                    // synchronously and fall through to a completed task.
                    return SetupPromoAssetTypeAsync(component, viewFacade);
                case ImageLoaderAssetType.NoAsset:
                    Log.Debug($"Component has no asset");
                    break;
                default:
                    throw new ArgumentOutOfRangeException($"{component.AssetType}");
            }

            return TaskUtils.CompletedTask;
        }

        /// <summary>
        /// Chooses the promo handling from the path. A .mp4 suffix, matched case-sensitively, means
        /// video; an SWF path goes through the async asset loader; anything else is resolved as a
        /// remote image. Example: "intro.mp4" with video disabled returns a completed task and sets
        /// nothing up.
        /// </summary>
        private Task SetupPromoAssetTypeAsync(ImageLoaderComponent component, IFeaturedViewFacade viewFacade)
        {
            if (component.Image.EndsWith(".mp4"))
            {
                return _videoSettings.VideoEnabled 
                    ? SetupVideoAsync(component, viewFacade)
                    : TaskUtils.CompletedTask;
            }

            if (FeatureSystemAssetsMapping.IsSwfAsset(component.Image))
            {
                return SetupSwfAssetLoaderAsync(component, viewFacade);
            }

            SetupRemoteAssetLoader(component, viewFacade);
            return TaskUtils.CompletedTask;
        }

        /// <summary>
        /// This is the async counterpart of SetupVideo: it always requests a Bink player and waits
        /// for it to be created before sizing and attaching it.
        /// </summary>
        private async Task SetupVideoAsync(ImageLoaderComponent component, IFeaturedViewFacade viewFacade)
        {
            var url = _featuredSystemUriResolver.ResolveVideo(component.Image);
            var instrumentation = _videoPlayerInstrumentationFactory.Create(VideoType.FeaturedSystemVideo, component.FeatureId);
            var containerNode = viewFacade.GetVideoContainerNode(ComponentType.ImageLoader, component.Name);

            var outcome = await _createVideoPlayerCommand.ExecuteAsync(VideoPlayerType.Bink, System.Threading.CancellationToken.None);

            // On cancellation, DisposeIfCompleted is called on the outcome before loading fails
            // with ComponentLoadException.
            if (outcome.IsCancelled)
            {
                outcome.DisposeIfCompleted();
                throw new ComponentLoadException(component.Type, $"Can not create video player view by type Bik");
            }

            var videoView = outcome.Result;
            // The player is sized to the container's bounding rectangle and muted whenever sound
            // is disabled in settings. It is attached to the container only after all its
            // properties are set.
            videoView.Size = containerNode.BoundingRect.Size();
            videoView.VideoPlayerInstrumentation = instrumentation;
            videoView.Url = url;
            videoView.Mute = !_videoSettings.SoundEnabled;
            containerNode.AddChild(videoView);
        }

        private Task SetupSwfAssetLoaderAsync(ImageLoaderComponent component, IFeaturedViewFacade viewFacade)
        {
            // Any SWF postfix is removed before the path is used as an asset path of type Other.
            var assetPath = FeaturedSystemHelper.StripSwfPostfixIfAny(component.Image);
            return viewFacade.SetupRemoteAssetAsync(component.Name, assetPath, FeatureAssetType.Other, _featuredViewProvider);
        }

        private void SetupRemoteAssetLoader(ImageLoaderComponent component, IFeaturedViewFacade viewFacade)
        {
            // Promo images that are neither video nor SWF are turned into a full URI by the
            // resolver before loading.
            var resolvedImage = _featuredSystemUriResolver.ResolveAsset(component.Image);
            viewFacade.SetupRemoteLoader(component.Name, resolvedImage, _remoteResourceLoader); 
        }

        private void SetupWebAssetType(ImageLoaderComponent component, IFeaturedViewFacade viewFacade)
        {
            // If no handler accepts the path, only a warning is logged and the view is left empty.
            var setupAsset = _setupAssets.FirstOrDefault(s => s.CanSetup(component.Image));

            if (setupAsset != null)
            {
                setupAsset.Setup(component, viewFacade);
            }
            else
            {
                Log.Warn($"Can't setup component id {component.Name} with {component.Image}");
            }
        }

        private void SetupPromoAssetType(PreloadImageLoaderComponentModel preloadComponent,
            IFeaturedViewFacade viewFacade)
        {
            var component = preloadComponent.ImageLoaderComponent;
            // Video takes precedence over SWF when the preload model reports both. With video
            // disabled, nothing is set up and no fallback is tried.
            if (preloadComponent.HasVideo)
            {
                if (_videoSettings.VideoEnabled)
                {
                    SetupVideo(component, preloadComponent.VideoPlayerType, viewFacade);
                }
            }
            else if (preloadComponent.HasSwf)
            {
                SetupRemoteSwfAsset(component, preloadComponent.SwfAssetPath, viewFacade);
            }
            else
            {
                SetupRemoteAssetLoader(component, viewFacade);
            }
        }

        private void SetupVideo(ImageLoaderComponent component, VideoPlayerType playerType, IFeaturedViewFacade viewFacade)
        {
            var url = _featuredSystemUriResolver.ResolveVideo(component.Image);
            var instrumentation =
                _videoPlayerInstrumentationFactory.Create(VideoType.FeaturedSystemVideo, component.FeatureId);
            var containerNode = viewFacade.GetVideoContainerNode(ComponentType.ImageLoader, component.Name);

            // Unlike the async path, the player type comes from preloading and the player is
            // created synchronously.
            var outcome = _createPreloadedVideoPlayerCommand.Execute(playerType);

            if (outcome.IsCancelled)
            {
                throw new ComponentLoadException(component.Type, $"Can not create video player view by type {playerType}");
            }

            var videoView = outcome.Result;
            videoView.Size = containerNode.BoundingRect.Size();
            videoView.VideoPlayerInstrumentation = instrumentation;
            videoView.Url = url;
            videoView.Mute = !_videoSettings.SoundEnabled;
            containerNode.AddChild(videoView);
        }

        private void SetupRemoteSwfAsset(ImageLoaderComponent component, string assetPath, IFeaturedViewFacade viewFacade)
        {
            // The asset path comes from the preload model, not from the component's Image.
            viewFacade.SetupRemoteAsset(component.Name, () => _createPreloadedFeaturedViewCommand.Execute(assetPath, FeatureAssetType.Other));
        }
    }
}

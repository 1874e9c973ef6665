/*
 * Preloads the resources an image loader component needs before it can be shown, and writes each
 * outcome into a flag on the PreloadImageLoaderComponentModel passed in. Only components of type
 * ImageLoader are handled. Each call preloads at most one resource: the asset model if present,
 * otherwise the video player, otherwise the SWF asset. Each load runs through the base class's
 * PreloadResourceAsync with the model's error aggregator and a message, and the model's IsReady
 * later reads the flags set here.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Preloading.Components;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.Video.Player;
using Core.Utils;
using BB.Utils;

namespace BB.Features.FeaturedSystem.Modules.ImageLoader.Preloading
{
    public class ImageLoaderComponentPreloader : FeatureComponentPreloaderBase<PreloadImageLoaderComponentModel>, IImageLoaderComponentPreloader
    {
        private readonly IPreloadFeaturedViewCommand _preloadFeaturedViewCommand;
        private readonly IPreloadVideoPlayerCommand _preloadVideoPlayerCommand;
        public ImageLoaderComponentPreloader(IErrorHandler errorHandler, IPreloadFeaturedViewCommand preloadFeaturedViewCommand, IPreloadVideoPlayerCommand preloadVideoPlayerCommand)
            : base(errorHandler)
        {
            _preloadFeaturedViewCommand = preloadFeaturedViewCommand;
            _preloadVideoPlayerCommand = preloadVideoPlayerCommand;
        }

        protected override ComponentType SupportedType => ComponentType.ImageLoader;

        protected override async Task OnPreloadAsync(PreloadImageLoaderComponentModel preloadComponentModel, CancellationToken token)
        {
            var imageLoaderComponent = preloadComponentModel.ImageLoaderComponent;
            var errorsAggregator = preloadComponentModel.ErrorsAggregator;

            // An asset model takes priority: when present, video and SWF are not preloaded even if
            // HasVideo or HasSwf is true, so IsReady then depends on the asset flag alone.
            if(preloadComponentModel.HasAssetModel)
            {
                var promosResult = await PreloadResourceAsync(() => _preloadFeaturedViewCommand.ExecuteAsync(imageLoaderComponent.AssetModel, token),
                    errorsAggregator,
                    "Can not load asset", token);
                preloadComponentModel.IsAssetResourcePreloaded = promosResult.IsCompletedAndResultTrue();
            }
            else
            {
                // Video is checked before SWF, so a component for which both flags are true only
                // gets the video player preloaded.
                if(preloadComponentModel.HasVideo)
                {
                    var videoPlayerType = preloadComponentModel.VideoPlayerType;
                    var videoPlayerResult = await PreloadResourceAsync(() => _preloadVideoPlayerCommand.ExecuteAsync(videoPlayerType, token),
                        errorsAggregator,
                        "Can not load video player", token);
                    preloadComponentModel.IsVideoPlayerPreloaded = videoPlayerResult.IsCompletedAndResultTrue();
                }
                else if(preloadComponentModel.HasSwf)
                {
                    var assetPath = preloadComponentModel.SwfAssetPath;
                    // The SWF path is preloaded as FeatureAssetType.Other, using the model's
                    // SwfAssetPath with any SWF postfix stripped.
                    var assetType = FeatureAssetType.Other;
                    var swfResult = await PreloadResourceAsync(() => _preloadFeaturedViewCommand.ExecuteAsync(assetPath, assetType, token),
                        errorsAggregator,
                        "Can not load SWF asset", token);
                    preloadComponentModel.IsSwfAssetResourcePreloaded = swfResult.IsCompletedAndResultTrue();
                }
            }
        }
    }
}

/*
 * Prepares the video player needed by a VideoLoader component. The base class runs OnPreloadAsync,
 * which asks the preload-player command to prepare the component's player type and writes the
 * outcome to IsVideoPlayerPreloaded. The base then turns the model's IsReady into the result and
 * reports an error if the flag stayed false without cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Modules.VideoLoader.Components;
using BB.Features.FeaturedSystem.Preloading.Components;
using BB.Features.Video.Player;
using BB.Utils;
using Core;

namespace BB.Features.FeaturedSystem.Modules.VideoLoader.Preloading
{
    public class VideoLoaderComponentPreloader : FeatureComponentPreloaderBase<PreloadVideoLoaderComponentModel>,
        IVideoLoaderComponentPreloader
    {
        private readonly IPreloadVideoPlayerCommand _preloadVideoPlayerCommand;

        public VideoLoaderComponentPreloader(
            IErrorHandler errorHandler, 
            IPreloadVideoPlayerCommand preloadVideoPlayerCommand) : base(errorHandler)
        {
            _preloadVideoPlayerCommand = preloadVideoPlayerCommand;
        }

        /// <summary>
        /// HasPreloadingActionsFor accepts only models whose Type is VideoLoader.
        /// </summary>
        protected override ComponentType SupportedType => ComponentType.VideoLoader;
        
        protected override async Task OnPreloadAsync(PreloadVideoLoaderComponentModel preloadComponentModel,
            CancellationToken token)
        {
            VideoLoaderComponent component = preloadComponentModel.VideoLoaderComponent;
            OperationResult<bool> preloadingResult = await _preloadVideoPlayerCommand.ExecuteAsync(component.PlayerType, token);
            // Only a result that is completed with a true value sets the flag; a cancelled run or
            // a false value leaves the player marked not preloaded.
            preloadComponentModel.IsVideoPlayerPreloaded = preloadingResult.IsCompletedAndResultTrue();
        }
    }
}

/*
 * Preloads what a multi-reward view needs before binding: the optional external font bundle, the
 * layout bundle and the reward views. The three loads start together and are awaited as a group.
 * Each one goes through the base class's PreloadResourceAsync with its own error message and the
 * shared errors aggregator. Each result sets one readiness flag on the preload model, which then
 * decides IsReady.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Modules.MultiReward.Components;
using BB.Features.FeaturedSystem.Preloading.Components;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Utils;
using Core;

namespace BB.Features.FeaturedSystem.Modules.MultiReward.Preloading
{
    public class MultiRewardViewComponentPreloader :
        FeatureComponentPreloaderBase<PreloadMultiRewardViewComponentModel>, IMultiRewardViewComponentPreloader
    {
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly IRewardViewPreloader _rewardViewPreloader;

        public MultiRewardViewComponentPreloader(IErrorHandler errorHandler,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
            IRewardViewPreloader rewardViewPreloader)
            : base(errorHandler)
        {
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _rewardViewPreloader = rewardViewPreloader;
        }

        protected override ComponentType SupportedType => ComponentType.MultiRewardView;

        protected override async Task OnPreloadAsync(PreloadMultiRewardViewComponentModel preloadComponentModel,
            CancellationToken token)
        {
            var preloadComponent = preloadComponentModel.MultiRewardViewComponent;
            var errors = preloadComponentModel.ErrorsAggregator;

            var fontsPath = preloadComponent.Config.fonts_path;
            // Without external fonts no download starts, and an already completed default result
            // is used so that WhenAll still gets three tasks. FontsReady ignores the resulting
            // flag in that case.
            var externalFontsTask = preloadComponentModel.HasExternalFonts
                ? PreloadBundleAsync(fontsPath, errors, $"Can not load external fonts by path: {fontsPath}", token)
                : Task.FromResult(new OperationResult<bool>());

            var layoutPath = preloadComponent.Config.layout_path;
            var preloadLayoutTask =
                PreloadBundleAsync(layoutPath, errors, $"Can not load layout node. Path: {layoutPath}", token);

            // Rewards are projected to their models, in order, for the reward view preloader.
            var rewards = preloadComponent.Rewards.SelectArray(x => x.Model);
            var preloadRewardsTask = PreloadRewardViewAsync(rewards, errors, "Can not load reward views", token);

            // WhenAll waits for all three tasks, so reading Result below does not block.
            await Task.WhenAll(externalFontsTask, preloadLayoutTask, preloadRewardsTask);

            preloadComponentModel.ExternalFontsPreloaded = externalFontsTask.Result.IsCompletedAndResultTrue();
            // The layout bundle download alone decides IsRewardPlaceholderViewPreloaded.
            preloadComponentModel.IsRewardPlaceholderViewPreloaded = preloadLayoutTask.Result.IsCompletedAndResultTrue();
            preloadComponentModel.IsRewardViewsPreloaded = preloadRewardsTask.Result.IsCompletedAndResultTrue();
        }

        private Task<OperationResult<bool>> PreloadRewardViewAsync(RewardModel[] rewards,
            PreloadErrorsAggregator errorsAggregator,
            string errorMessage, CancellationToken token) =>
            PreloadResourceAsync(() => _rewardViewPreloader.PreloadManyAsync(rewards, token), errorsAggregator, errorMessage, token);

        /// <summary>
        /// This overload takes the aggregator and message and wraps the token-only overload below
        /// in PreloadResourceAsync. The two overloads differ only by their parameters.
        /// </summary>
        private Task<OperationResult<bool>> PreloadBundleAsync(string path, PreloadErrorsAggregator errorsAggregator,
            string errorMessage, CancellationToken token) =>
            PreloadResourceAsync(() => PreloadBundleAsync(path, token), errorsAggregator, errorMessage, token);

        /// <summary>
        /// Downloads the bundle keyed by the path's content node key with default settings, and
        /// wraps the returned value in an OperationResult.
        /// </summary>
        private async Task<OperationResult<bool>> PreloadBundleAsync(string path, CancellationToken token) =>
            new OperationResult<bool>(await _downloadRemoteResourceCommand.DownloadAsync(path.GetContentNodeKey(), DownloadSettings.Default, token));
    }
}

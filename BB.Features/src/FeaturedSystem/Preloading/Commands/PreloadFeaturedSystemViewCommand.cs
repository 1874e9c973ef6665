/*
 * Preloads what a rendering model needs: the featured view itself and all of its component
 * contexts. Both preloads are started before either is awaited, so they run concurrently. The
 * command's value is true only if both succeed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Preloading.Components;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Utils;
using Core;

namespace BB.Features.FeaturedSystem.Preloading.Commands
{
    public class PreloadFeaturedSystemViewCommand : IPreloadFeaturedSystemViewCommand
    {
        private readonly IPreloadFeaturedViewCommand _preloadFeaturedViewCommand;
        private readonly IFeatureComponentsPreloader _componentsPreloader;

        public PreloadFeaturedSystemViewCommand(
            IPreloadFeaturedViewCommand preloadFeaturedViewCommand,
            IFeatureComponentsPreloader componentsPreloader)
        {
            _preloadFeaturedViewCommand = preloadFeaturedViewCommand;
            _componentsPreloader = componentsPreloader;
        }

        public async Task<OperationResult<bool>> ExecuteAsync(RenderingModel renderingModel, CancellationToken token)
        {
            Task<OperationResult<bool>> preloadViewTask =
                _preloadFeaturedViewCommand.ExecuteAsync(renderingModel, token);
            Task<IOperationResult> preloadComponentsTask =
                _componentsPreloader.PreloadAsync(renderingModel.ComponentContexts, token);

            // WhenAll waits for both tasks; the token is handed to each task and is not checked
            // here.
            await Task.WhenAll(preloadViewTask, preloadComponentsTask);

            // For example, a view preload that completed with true combined with a component
            // preload that was cancelled gives false.
            return new OperationResult<bool>(preloadViewTask.Result.IsCompletedAndResultTrue() &&
                                             preloadComponentsTask.Result.IsCompleted);
        }
    }
}

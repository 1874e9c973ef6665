/*
 * Preloads every component of a rendering model in parallel. For each component's preload model,
 * it starts one task per component preloader that claims the model. It adds one more task through
 * the action preloader when the component carries an action model that the action preloader can
 * handle. All tasks start before any is awaited. The combined result is Cancelled if any task
 * reported cancellation, else Completed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Utils;
using Core;

namespace BB.Features.FeaturedSystem.Preloading
{
    public class FeatureComponentsPreloader: IFeatureComponentsPreloader
    {
        private readonly IFeatureComponentPreloader[] _componentsPreloaders;
        private readonly IFeatureActionsPreloader _componentActionsPreloaders;

        public FeatureComponentsPreloader(
            IFeatureComponentPreloader[] componentsPreloaders,
            IFeatureActionsPreloader componentActionsPreloaders)
        {
            _componentsPreloaders = componentsPreloaders;
            _componentActionsPreloaders = componentActionsPreloaders;
        }

        public async Task<IOperationResult> PreloadAsync(
            IReadOnlyList<ComponentRenderingContext> componentContexts,
            CancellationToken token)
        {
            // Only the preload models go on to the preloaders; the rest of each rendering context
            // is not used here.
            PreloadComponentModel[] preloadComponentModels =
                componentContexts.SelectArray(x => x.PreloadComponentModel);
            
            IOperationResult[] operationResults =
                await Task.WhenAll(PreloadComponents(preloadComponentModels, token).ToArray());

            return operationResults.Any(r => r.IsCancelled) ? OperationResult.Cancelled : OperationResult.Completed;
        }

        /// <summary>
        /// Yields tasks in component order, with the component preloaders first and then the action
        /// preload for each model. Example: two components each claimed by one preloader, where
        /// only the first has a preloadable action, yield three tasks.
        /// </summary>
        private IEnumerable<Task<IOperationResult>> PreloadComponents(
            IReadOnlyList<PreloadComponentModel> preloadComponentModels,
            CancellationToken token)
        {
            foreach (PreloadComponentModel preloadModel in preloadComponentModels)
            {
                foreach (IFeatureComponentPreloader preloader in _componentsPreloaders)
                {
                    if (preloader.HasPreloadingActionsFor(preloadModel))
                    {
                        yield return preloader.PreloadAsync(preloadModel, token);
                    }
                }

                // This is the component's action model despite the variable name. A component
                // without an action (null) gets no action preload.
                ActionModel component = preloadModel.Component.Action;

                if (component != null && _componentActionsPreloaders.HasPreloadingActionsFor(component))
                {
                    yield return _componentActionsPreloaders.PreloadAsync(component, token);
                }
            }
        }
    }
}

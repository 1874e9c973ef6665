/*
 * Combines several per-action preloaders into one. Each preloader that claims the action model
 * starts its preload, and all of them run at the same time. ToArray materializes the lazy iterator
 * before Task.WhenAll, so every matching preload starts before any is awaited. The combined result
 * is Cancelled if any single preload reported cancellation, otherwise Completed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Actions.Model;
using Core;


namespace BB.Features.FeaturedSystem.Preloading
{
    public class FeatureActionsPreloader: IFeatureActionsPreloader
    {
        private readonly IFeatureActionPreloader[] _featureActionsPreloaders;

        public FeatureActionsPreloader(IFeatureActionPreloader[] featureActionsPreloaders)
        {
            _featureActionsPreloaders = featureActionsPreloaders;
        }
        
        public bool HasPreloadingActionsFor(ActionModel actionModel)
        {
            // True as soon as one preloader claims the action; an empty preloader array gives
            // false.
            return _featureActionsPreloaders.Any(p=>p.HasPreloadingActionsFor(actionModel));
        }

        public async Task<IOperationResult> PreloadAsync(ActionModel actionModel, CancellationToken token)
        {
            // With no matching preloader the array is empty, WhenAll completes at once and the
            // result is Completed.
            IOperationResult[] operationResults = await Task.WhenAll(PreloadAction(actionModel, token).ToArray());

            return operationResults.Any(r => r.IsCancelled) ? OperationResult.Cancelled : OperationResult.Completed;
        }

        /// <summary>
        /// Lazy iterator that yields one task per claiming preloader, in array order.
        /// </summary>
        private IEnumerable<Task<IOperationResult>> PreloadAction(ActionModel actionModel, CancellationToken token)
        {
            foreach (IFeatureActionPreloader preloader in _featureActionsPreloaders)
            {
                if (preloader.HasPreloadingActionsFor(actionModel))
                {
                    yield return preloader.PreloadAsync(actionModel, token);
                }
            }
        }
    }
}

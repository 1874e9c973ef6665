/*
 * Sends a GameLink action to every injected navigation preloader that accepts it and folds their
 * results into one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Preloading;
using Core;

namespace BB.Features.FeaturedSystem.GameLinks.Preloading
{
    internal class GameLinkActionPreloader : IFeatureActionPreloader
    {
        private readonly IGameLinkNavigationActionPreloader[] _navigationActionsPreloaders;

        public GameLinkActionPreloader(IGameLinkNavigationActionPreloader[] navigationActionsPreloaders)
        {
            _navigationActionsPreloaders = navigationActionsPreloaders;
        }

        public bool HasPreloadingActionsFor(ActionModel actionModel)
        {
            // Non-GameLink actions are rejected before the cast below, so this check is what makes
            // the cast in PreloadAsync valid.
            if (actionModel.Type != ActionType.GameLink)
                return false;
            
            var gameLinkAction = (GameLinkAction) actionModel;
            return _navigationActionsPreloaders.Any(p => p.HasPreloadingActionsFor(gameLinkAction));
        }

        /// <summary>
        /// Assumes a GameLink action, because the cast throws otherwise. ToArray starts every
        /// matching preload before any is awaited. The result is Cancelled if any preload was
        /// cancelled and Completed otherwise, including when no preloader matched. A faulted task
        /// makes the await throw.
        /// </summary>
        public async Task<IOperationResult> PreloadAsync(ActionModel actionModel, CancellationToken token)
        {
            var gameLinkAction = (GameLinkAction) actionModel;
            var tasks = PreloadNavigationActions(gameLinkAction, token).ToArray();
            var preloadingResults = await Task.WhenAll(tasks);
            return preloadingResults.Any(r => r.IsCancelled)
                ? OperationResult.Cancelled
                : OperationResult.Completed;
        }

        /// <summary>
        /// Lazy: each preloader is checked and started only as the sequence is enumerated.
        /// </summary>
        private IEnumerable<Task<IOperationResult>> PreloadNavigationActions(GameLinkAction actionModel, CancellationToken token)
        {
            foreach (var preloader in _navigationActionsPreloaders)
            {
                if (!preloader.HasPreloadingActionsFor(actionModel))
                    continue;
                
                yield return preloader.PreloadAsync(actionModel, token);
            }
        }
    }
}

/*
 * Sends a game-link action to every navigation preloader that claims it and folds their results
 * into one. HasPreloadingActionsFor is true only for GameLink actions that at least one injected
 * preloader accepts. PreloadAsync starts each accepting preloader and waits for all of them.
 */
namespace BB.Features.FeaturedSystem.Preloading
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Features.FeaturedSystem.Actions.Model;
    using Core;

    internal class GameLinkActionPreloader : IFeatureActionPreloader
    {
        private readonly IGameLinkNavigationActionPreloader[] _navigationActionsPreloaders;

        public GameLinkActionPreloader(IGameLinkNavigationActionPreloader[] navigationActionsPreloaders)
        {
            _navigationActionsPreloaders = navigationActionsPreloaders;
        }

        public bool HasPreloadingActionsFor(ActionModel actionModel)
        {
            if (actionModel.Type != ActionType.GameLink)
            {
                return false;
            }

            // The Type check above guards this cast.
            var actionModelInternal = (GameLinkAction)actionModel;
            return _navigationActionsPreloaders.Any((p) => p.HasPreloadingActionsFor(actionModelInternal));
        }

        public async Task<IOperationResult> PreloadAsync(ActionModel actionModel, CancellationToken token)
        {
            // The cast needs a GameLinkAction at run time; any other ActionModel throws
            // InvalidCastException.
            var actionModelInternal = (GameLinkAction)actionModel;
            // ToArray walks the lazy iterator once, so every matching preloader's PreloadAsync is
            // started before any of them is awaited.
            IOperationResult[] results = await Task.WhenAll(PreloadNavigationActions(actionModelInternal, token).ToArray());
            // Only IsCancelled is checked. One cancelled result out of three makes the whole
            // preload Cancelled. With no matching preloaders the array is empty and the result is
            // Completed.
            return results.Any((r) => r.IsCancelled) ? OperationResult.Cancelled : OperationResult.Completed;
        }

        private IEnumerable<Task<IOperationResult>> PreloadNavigationActions(GameLinkAction actionModel, CancellationToken token)
        {
            foreach (IGameLinkNavigationActionPreloader p in _navigationActionsPreloaders)
            {
                if (p.HasPreloadingActionsFor(actionModel))
                {
                    yield return p.PreloadAsync(actionModel, token);
                }
            }
        }
    }
}

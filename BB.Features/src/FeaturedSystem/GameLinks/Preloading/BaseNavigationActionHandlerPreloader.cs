/*
 * Base for navigation preloaders that each handle one LinkType. A subclass names that type and
 * implements PreloadInternalAsync; an action matches when its Link equals the type.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Actions.Model;
using Core;

namespace BB.Features.FeaturedSystem.GameLinks.Preloading
{
    internal abstract class BaseNavigationActionHandlerPreloader : IGameLinkNavigationActionPreloader
    {
        protected abstract LinkType SupportedLinkType { get; }
        
        public bool HasPreloadingActionsFor(GameLinkAction action) => action.Link == SupportedLinkType;

        /// <summary>
        /// Does not check the link type itself, so an action reaches PreloadInternalAsync unless
        /// the caller filters it first.
        /// </summary>
        public Task<IOperationResult> PreloadAsync(GameLinkAction action, CancellationToken token)
            => PreloadInternalAsync(action, token);

        protected abstract Task<IOperationResult> PreloadInternalAsync(GameLinkAction action, CancellationToken token);
    }
}

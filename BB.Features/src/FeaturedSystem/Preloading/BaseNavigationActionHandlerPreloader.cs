/*
 * Base for preloaders tied to one kind of game link. A GameLinkAction is claimed only when its
 * Link equals SupportedLinkType, and PreloadAsync passes the work straight to the subclass's
 * PreloadInternalAsync.
 */
namespace BB.Features.FeaturedSystem.Preloading
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Features.FeaturedSystem.Actions.Model;
    using Core;

    internal abstract class BaseNavigationActionHandlerPreloader : IGameLinkNavigationActionPreloader
    {
        protected abstract LinkType SupportedLinkType { get; }

        public bool HasPreloadingActionsFor(GameLinkAction action)
        {
            return action.Link == SupportedLinkType;
        }

        public Task<IOperationResult> PreloadAsync(GameLinkAction action, CancellationToken token)
        {
            return PreloadInternalAsync(action, token);
        }

        protected abstract Task<IOperationResult> PreloadInternalAsync(GameLinkAction action, CancellationToken token);
    }
}

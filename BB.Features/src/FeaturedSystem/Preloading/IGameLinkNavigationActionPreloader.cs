/*
 * Preloader for game link navigation actions. It reports whether an action has preloading work and
 * runs that work cancellably, returning an IOperationResult.
 */
namespace BB.Features.FeaturedSystem.Preloading
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Features.FeaturedSystem.Actions.Model;
    using Core;

    internal interface IGameLinkNavigationActionPreloader
    {
        bool HasPreloadingActionsFor(GameLinkAction action);
        Task<IOperationResult> PreloadAsync(GameLinkAction action, CancellationToken token);
    }
}

/*
 * Declares async creation of the tutorial view and the duel view for a named theme. Each call
 * returns an operation result and can be stopped through a cancellation token.
 */
namespace BB.Features.Pvp.Duel.Factories
{
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Assets;
    using BB.Features.Pvp.Duel.Modules.Tutorial.Views;
    using BB.Features.Pvp.Duel.Views;

    using global::Core;

    internal interface IPvpDuelViewsFactory
    {
        Task<IOperationResult<IPvpTutorialView>> CreateTutorialViewAsync(string themeName, CancellationToken token);
        Task<IOperationResult<IPvpDuelView>> CreateDuelViewAsync(string themeName, CancellationToken token);
    }
}

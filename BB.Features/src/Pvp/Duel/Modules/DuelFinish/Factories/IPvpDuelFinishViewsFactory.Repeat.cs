/*
 * Creates the duel finish popup view asynchronously and wraps it in an operation result, which
 * callers check before using the view.
 */
namespace BB.Features.Pvp.Duel.Modules.DuelFinish.Factories
{
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Features.Pvp.Duel.Modules.DuelFinish.Views;

    using global::Core;

    internal interface IPvpDuelFinishViewsFactory
    {
        Task<IOperationResult<IPvpDuelFinishPopupView>> CreateDuelFinishPopupAsync(CancellationToken token);
    }
}

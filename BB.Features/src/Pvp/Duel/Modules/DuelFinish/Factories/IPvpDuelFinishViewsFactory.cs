/*
 * Declares asynchronous creation of the duel finish popup, wrapped in an operation result the
 * caller must check.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Modules.DuelFinish.Views;
using Core;

namespace BB.Features.Pvp.Duel.Modules.DuelFinish.Factories
{
    internal interface IPvpDuelFinishViewsFactory
    {
        Task<IOperationResult<IPvpDuelFinishPopupView>> CreateDuelFinishPopupAsync(CancellationToken token);
    }
}

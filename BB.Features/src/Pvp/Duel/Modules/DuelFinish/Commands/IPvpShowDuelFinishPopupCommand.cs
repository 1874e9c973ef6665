/*
 * Shows the duel finish popup under a controller and reports the outcome as a
 * PvpModuleOperationResult; it can be cancelled through a token.
 */
namespace BB.Features.Pvp.Duel.Modules.DuelFinish.Commands
{
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Controllers;
    using BB.Features.Pvp.Core.Controllers.Events;

    internal interface IPvpShowDuelFinishPopupCommand
    {
        Task<PvpModuleOperationResult> ExecuteAsync(ControllerBase controller, CancellationToken token);
    }
}

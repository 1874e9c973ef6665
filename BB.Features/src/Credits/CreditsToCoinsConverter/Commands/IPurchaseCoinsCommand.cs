/*
 * Converts an amount of credits into coins for a controller. It returns reward models in an
 * operation result and can be cancelled by token.
 */
using BB.Controllers;
using BB.Features.Models.Rewards;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Credits.CreditsToCoinsConverter.Commands
{
    public interface IPurchaseCoinsCommand
    {
        Task<OperationResult<RewardModel[]>> ExecuteAsync(ControllerBase controller, long credits, CancellationToken token);
    }
}

/*
 * Declares showing a purchase-complete view for an array of rewards in a view context, returning
 * an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;
using Core;

namespace BB.Features.Payments
{
    public interface IShowPurchaseCompleteCommand
    {
        Task<IOperationResult> ExecuteAsync(RewardModel[] rewards, IViewContext viewContext, CancellationToken token);
    }
}

/*
 * Declares an asynchronous, cancellable build of the round refund popup from a city's rewards
 * within a view context. Flags tell whether the user waited for the round and whether they left
 * actively. The operation result wraps the popup.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.CityDisconnect.Popups.View;
using BB.Features.Models.Rewards;
using Core;

namespace BB.Features.CityDisconnect.Popups
{
    public interface ICreateRoundRefundPopupCommand
    {
        Task<OperationResult<IRoundRefundPopup>> ExecuteAsync(
            IReadOnlyCollection<RewardModel> rewards,
            int cityId,
            IViewContext viewContext,
            bool isUserWaitRound,
            bool isLeftActively,
            CancellationToken token);
    }
}

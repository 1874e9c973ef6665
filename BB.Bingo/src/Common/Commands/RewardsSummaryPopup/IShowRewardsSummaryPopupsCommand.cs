/*
 * Contract for showing rewards summary popups for a controller. The popup is created through a
 * supplied async function that returns an OperationResult.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Bingo.Common.Commands.RewardsSummaryPopup
{
    internal interface IShowRewardsSummaryPopupsCommand
    {
        Task ExecuteAsync(ControllerBase controller, Func<Task<OperationResult<IRewardsSummaryPopup>>> createPopupFunc,
            ShowRewardsSummaryPopupCommandParameters parameters, CancellationToken token);
    }
}

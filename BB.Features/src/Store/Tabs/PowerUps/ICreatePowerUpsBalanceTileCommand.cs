/*
 * Builds the power-ups balance tile view asynchronously from grouped power-up models and returns
 * it wrapped in an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Store.Tabs.PowerUps.Models;
using BB.Features.Store.Tabs.PowerUps.Views;
using Core;

namespace BB.Features.Store.Tabs.PowerUps
{
    internal interface ICreatePowerUpsBalanceTileCommand
    {
        Task<OperationResult<IPowerUpsBalanceTileView>> ExecuteAsync(StorePowerUpsGroupedItemsModel[] powerUpsModels,
            CancellationToken token);
    }
}

/*
 * Bonus service: fetching returns BonusModel objects, while collecting one bonus by id needs a
 * view context and yields an IOperationResult over RewardModel[].
 */
using BB.Controllers;
using BB.Features.Bonuses.Models;
using BB.Features.Models.Rewards;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Bonuses.Communication
{
    public interface IBonusService
    {
        Task<BonusModel[]> GetBonusesAsync(CancellationToken token);
        Task<IOperationResult<RewardModel[]>> CollectBonusAsync(string bonusId, IViewContext viewContext, CancellationToken token);
    }
}

/*
 * Declares an async command that shows collected gifts for an array of rewards, with an optional
 * view context and title. minimumCountOfRewardsToBeShown defaults to 2.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;
using Core;

namespace BB.Features.Rewards
{
    public interface IShowGiftsCollectedCommand
    {
        Task<OperationResult<bool>> ExecuteAsync(ControllerBase controller, RewardModel[] rewards, IViewContext viewContext = null, string title = null, int minimumCountOfRewardsToBeShown = 2);
    }
}

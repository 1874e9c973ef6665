/*
 * Handles one RewardModel under a controller with a view context, as an awaitable task.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.Joker
{
    internal interface IHandleJokerRewardCommand
    {
        Task ExecuteAsync(ControllerBase controller, RewardModel reward, IViewContext viewContext);
    }
}

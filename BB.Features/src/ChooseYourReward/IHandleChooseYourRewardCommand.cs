/*
 * Command that runs the choose-your-reward flow for a collection of reward models under a
 * controller and view context.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.ChooseYourReward
{
    internal interface IHandleChooseYourRewardCommand
    {
        Task ExecuteAsync(
            ControllerBase controller,
            IViewContext viewContext,
            IReadOnlyCollection<RewardModel> rewards
        );
    }
}

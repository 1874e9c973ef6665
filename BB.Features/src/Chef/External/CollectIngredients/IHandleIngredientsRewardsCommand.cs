/*
 * Handles a list of ingredient rewards for a parent controller in a view context using
 * collect-popup settings; it returns a plain Task and takes no cancellation token.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.External.CollectIngredients
{
    public interface IHandleIngredientsRewardsCommand
    {
        Task ExecuteAsync(
            ControllerBase parentController,
            IViewContext viewContext,
            IReadOnlyList<RewardModel> rewards,
            ChefCollectIngredientsPopupSettings settings);
    }
}

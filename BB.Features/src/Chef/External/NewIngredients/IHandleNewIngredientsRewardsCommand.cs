/*
 * Command contract that handles new-ingredient reward models under a parent controller and view
 * context, using the given popup settings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.External.NewIngredients {
    public interface IHandleNewIngredientsRewardsCommand {
        Task ExecuteAsync(
	        ControllerBase parentController, 
            IViewContext viewContext, 
            IReadOnlyList<RewardModel> rewards, 
            ChefNewIngredientsPopupSettings settings);
    }
}

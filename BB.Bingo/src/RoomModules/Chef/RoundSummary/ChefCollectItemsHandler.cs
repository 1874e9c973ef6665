/*
 * Handles the chef-ingredient part of round summary collection. It picks out the rewards that
 * contain chef ingredients and, if there are any, runs the ingredient rewards command with the
 * round summary popup settings.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Controllers;
using BB.Features.Chef.External.CollectIngredients;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Chef.RoundSummary
{
	internal class ChefCollectItemsHandler : IRoundSummaryCollectItemsHandler
	{
		private readonly IHandleIngredientsRewardsCommand _handleIngredientsRewardsCommand;

		public ChefCollectItemsHandler(IHandleIngredientsRewardsCommand handleIngredientsRewardsCommand)
		{
			_handleIngredientsRewardsCommand = handleIngredientsRewardsCommand;
		}

		public async Task HandleAsync(ControllerBase controller, RoundSummaryStateParameters parameters)
		{
			var ingredients = parameters.Rewards.Where(r => r.ContainsChefIngredient()).ToArray();
			// With no ingredients there is nothing to show, so no child view context is created.
			if (ingredients.Length == 0)
			{
				return;
			}

			// The child context is disposed once the command's task ends, even if it throws.
			using (var childContext = controller.ViewContext.CreateChild())
			{
				await _handleIngredientsRewardsCommand.ExecuteAsync(controller, childContext, ingredients, ChefCollectIngredientsPopupSettings.RoundSummary);
			}
		}
	}
}

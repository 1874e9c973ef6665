/*
 * Claims ready pantry pass benefit rewards while the Chef scene is closed. It returns early when
 * the scene is open or no listed reward is ready. Otherwise it waits to enter the
 * BlockFeaturedSystem modal state, claims the rewards and runs the benefit command inside a child
 * view context. Both the modal state handle and the child context are disposed when the command
 * finishes or throws.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.External.PantryPass;
using BB.Features.GameStates;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Utils;

namespace BB.Features.Chef.External
{
	internal class ChefLobbyProcessor: IChefLobbyProcessor
	{
		private readonly IRewardsManager                 _rewardsManager;
		private readonly IHandlePantryPassBenefitRewardsCommand _handlePantryPassBenefitRewardsCommand;
		private readonly IGameStateManager               _gameStateManager;
		private readonly ISceneHolder                    _sceneHolder;

		public ChefLobbyProcessor(IRewardsManager rewardsManager, IHandlePantryPassBenefitRewardsCommand handlePantryPassBenefitRewardsCommand, IGameStateManager gameStateManager, ISceneHolder sceneHolder)
		{
			_rewardsManager = rewardsManager;
			_handlePantryPassBenefitRewardsCommand = handlePantryPassBenefitRewardsCommand;
			_gameStateManager = gameStateManager;
			_sceneHolder = sceneHolder;
		}

		public async Task ProcessAsync(ControllerBase controller)
		{
			if (_sceneHolder.CheckIfOpened(FeatureSceneType.Chef))
			{
				return;
			}
			
			var rewards = _rewardsManager.List()
				.Where(r => r.IsPantryPassBenefitReady())
				.ToList();
			if (rewards.Count == 0)
			{
				return;
			}
			
			// Cancelling the controller's stop token while waiting for the modal state ends
			// processing with nothing claimed.
			var cancellationToken = controller.StopToken;
			var modalResult = await _gameStateManager.WaitAndSetModalStateAsync(GameStates.GameState.BlockFeaturedSystem, cancellationToken);
			if (modalResult.IsCancelled)
			{
				return;
			}

			using (modalResult.Result)
			{
				using (var childViewContext = controller.ViewContext.CreateChild())
				{
					// Rewards are claimed before the command runs, so they stay claimed even if
					// the command later fails.
					_rewardsManager.ClaimRewards(rewards);
					await _handlePantryPassBenefitRewardsCommand.ExecuteAsync(controller, childViewContext, rewards);
				}
			}
		}
	}
}

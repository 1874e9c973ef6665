/*
 * Shows the login rewards popup when login rewards are pending. It waits for the
 * BlockFeaturedSystem modal game state and holds that state while a LoginRewardsController runs as
 * a child of the calling controller. The state is released when the child finishes. The caller's
 * StopToken cancels every step.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.GameStates;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Utils;
using Monosyne;

namespace BB.Features.LoginRewards.Common
{

    internal class HandleLoginRewardsCommand : IHandleLoginRewardsCommand
    {
        private readonly IGameStateManager _gameStateManager;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IRewardsManager _rewardsManager;

        public HandleLoginRewardsCommand(
            IGameStateManager gameStateManager,
            ICreateControllerCommand createControllerCommand,
            IRewardsManager rewardsManager
        )
        {
            _gameStateManager = gameStateManager;
            _createControllerCommand = createControllerCommand;
            _rewardsManager = rewardsManager;
        }

        public async Task ExecuteAsync(ControllerBase controller)
        {
            // ToArray takes a snapshot, so the popup gets the rewards as they are listed at this
            // moment. With no rewards, the game state is never touched.
            var rewards = _rewardsManager.List(RewardEvent.LoginRewards).ToArray();
            if (!rewards.Any())
                return;

            var token = controller.StopToken;

            var setStateResult = await _gameStateManager.WaitAndSetModalStateAsync(
                GameStates.GameState.BlockFeaturedSystem,
                token
            );

            if (setStateResult.IsCancelled || token.IsCancellationRequested)
            {
                // If the state was acquired but is no longer wanted, it is disposed here so the
                // modal state is not left held.
                setStateResult.DisposeIfCompleted();
                return;
            }

            using (setStateResult.Result)
            {
                // Checked again because the token can be cancelled between getting the state and
                // creating the controller.
                if (!token.IsCancellationRequested)
                    await _createControllerCommand.CreateAndAddControllerAsync<LoginRewardsController, RewardModel[], Unit>(
                        controller,
                        rewards,
                        viewContext: controller.ViewContext,
                        cancellationToken: token);
            }
        }
    }
}

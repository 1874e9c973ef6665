/*
 * Handles a level-up by building the popup model from the level reward and the reward list. It
 * then creates a LevelUpPopupController with that model and attaches it under the given
 * controller, sharing that controller's view context and stop token.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.LevelUp.Infrastructure;
using BB.Features.LevelUp.Views;
using BB.Features.Models.Rewards;
using Monosyne;
using System.Collections.Generic;

namespace BB.Features.LevelUp
{
    internal class HandleLevelUpCommand : IHandleLevelUpCommand
    {
        private readonly ILevelUpPopupModelFactory _modelFactory;
        private readonly ICreateControllerCommand _createControllerCommand;

        public HandleLevelUpCommand(
            ILevelUpPopupModelFactory modelFactory,
            ICreateControllerCommand createControllerCommand
        )
        {
            _modelFactory = modelFactory;
            _createControllerCommand = createControllerCommand;
        }

        public Task ExecuteAsync(ControllerBase controller, RewardModel levelReward, IReadOnlyCollection<RewardModel> rewards)
        {
            // The model factory runs before the child controller is created, so the model is fixed
            // at this point; the returned task is the creation call's own task.
            return _createControllerCommand.CreateAndAddControllerAsync<LevelUpPopupController, Models.LevelUpPopupModel, Unit>(controller, _modelFactory.Create(levelReward, rewards), null, null, controller.ViewContext, null, null, controller.StopToken);
        }
    }
}

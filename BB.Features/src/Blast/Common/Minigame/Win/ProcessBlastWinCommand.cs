/*
 * Decides what follows a pick in the minigame. Outcomes other than Blast are answered at once with
 * DoNothing. A Blast outcome opens either the level-win or the round-win controller and returns
 * that controller's BlastWinAction result. The controller is created through the injected creation
 * command, which is passed the calling controller and the view context.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Blast.Common.Models;
using BB.Utils;
using Core;
using System.Threading.Tasks;

namespace BB.Features.Blast.Common.Minigame.Win
{
    internal class ProcessBlastWinCommand : IProcessBlastWinCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public ProcessBlastWinCommand(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public async Task<IOperationResult<BlastWinAction>> ExecuteAsync(ControllerBase controller, BlastDataModel oldDataModel, BlastPickCellModel pickCellModel, IViewContext viewContext)
        {
            // Filtering these three outcomes first means ProcessWinAsync only receives Blast or an
            // unlisted value, so its NotSupportedException branch is not reached through this
            // path.
            if (pickCellModel.OutcomeType.In(BlastPickOutcomeType.ExtraPick, BlastPickOutcomeType.Nothing,
            BlastPickOutcomeType.Reward))
            {
                return new OperationResult<BlastWinAction>(BlastWinAction.DoNothing);
            }

            return await ProcessWinAsync(controller, oldDataModel, pickCellModel, viewContext);
        }

        private Task<OperationResult<BlastWinAction>> ProcessWinAsync(ControllerBase controller, BlastDataModel oldDataModel, BlastPickCellModel pickCellModel, IViewContext viewContext)
        {
            switch (pickCellModel.OutcomeType)
            {
                case BlastPickOutcomeType.Blast:
                    // A completed level takes priority: a Blast pick with IsLevelCompleted true
                    // opens the level-win flow, and the round-win flow runs only otherwise.
                    if (pickCellModel.IsLevelCompleted)
                    {
                        var levelWinParameters = new BlastMinigameBlastLevelWinController.Parameters(
                            pickCellModel.PopupRewardsViewModels, pickCellModel.WinRewards, pickCellModel.Feedpost);
                        return _createControllerCommand.CreateAndAddControllerAsync<BlastMinigameBlastLevelWinController, BlastMinigameBlastLevelWinController.Parameters, BlastWinAction>(
                            controller, levelWinParameters, viewContext: viewContext);
                    }

                    // Only the round-win parameters carry a board number, and it is read from
                    // oldDataModel rather than from the pick model.
                    var roundWinParameters = new BlastMinigameBlastRoundWinController.Parameters(
                            pickCellModel.PopupRewardsViewModels, pickCellModel.WinRewards, pickCellModel.Feedpost, oldDataModel.Info.CurrentBoardNumber);
                    return _createControllerCommand.CreateAndAddControllerAsync<BlastMinigameBlastRoundWinController, BlastMinigameBlastRoundWinController.Parameters, BlastWinAction>(
                        controller, roundWinParameters, viewContext: viewContext);

                case BlastPickOutcomeType.Nothing:
                case BlastPickOutcomeType.Reward:
                case BlastPickOutcomeType.ExtraPick:
                    throw new System.NotSupportedException();

                default:
                    // Any enum value not listed above ends here with ArgumentOutOfRangeException.
                    throw new System.ArgumentOutOfRangeException(nameof(pickCellModel.OutcomeType), pickCellModel.OutcomeType, null);
            }
        }
    }
}

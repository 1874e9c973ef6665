/*
 * Applies an increase-progress step by storing the action's progress model in the shared minigame
 * context. The other parameters are not used, and the task is already complete when returned, so
 * the step ends synchronously.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.GetData.SnakesAndLadders;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.SnakesAndLadders.Data;
using BB.Features.Dice.SnakesAndLadders.Views;

namespace BB.Features.Dice.SnakesAndLadders.Actions.UpdateProgress
{
    internal class SnakesAndLaddersIncreaseProgressActionHandler : ISnakesAndLaddersIncreaseProgressActionHandler
    {
        private readonly ISnakesAndLaddersMinigameContext _context;

        public SnakesAndLaddersIncreaseProgressActionHandler(ISnakesAndLaddersMinigameContext context)
        {
            _context = context;
        }

        public Task HandleAsync(IncreaseProgressStepActionModel<SnakesAndLaddersProgressModel> actionModel,
            ISnakesAndLaddersMinigameView minigameView, ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            // The model replaces the stored progress as a whole, with no amount added, so this
            // body is the same as the decrease handler's.
            _context.SetProgress(actionModel.Progress);
            return Task.CompletedTask;
        }
    }
}

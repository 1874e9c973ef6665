/*
 * Applies a decrease-progress step by storing the action's progress model in the shared minigame
 * context. The view, controller, view context and token are part of the handler signature but are
 * not used. The returned task is already complete, so the step ends synchronously.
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
    internal class SnakesAndLaddersDecreaseProgressActionHandler : ISnakesAndLaddersDecreaseProgressActionHandler
    {
        private readonly ISnakesAndLaddersMinigameContext _context;

        public SnakesAndLaddersDecreaseProgressActionHandler(ISnakesAndLaddersMinigameContext context)
        {
            _context = context;
        }

        public Task HandleAsync(DecreaseProgressStepActionModel<SnakesAndLaddersProgressModel> actionModel, 
            ISnakesAndLaddersMinigameView minigameView, ControllerBase controller, 
            IViewContext viewContext, CancellationToken token)
        {
            // The whole progress model is stored as given rather than reduced by an amount, which
            // is why this body is the same as the increase handler's.
            _context.SetProgress(actionModel.Progress);
            return Task.CompletedTask;
        }
    }
}

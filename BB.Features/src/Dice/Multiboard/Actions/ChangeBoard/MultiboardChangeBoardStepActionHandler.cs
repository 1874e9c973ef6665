/*
 * Switches the multiboard minigame to a new board and lifts the fade that the collect-rewards
 * handlers leave on screen. The new configuration goes into the shared context first. The board
 * view is then built, attached to the minigame view, and the round info and meeple position are
 * refreshed from the context. The step ends by hiding the change-board fade.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Common.Builders;
using BB.Features.Dice.Communication.Models.GetData.Multiboard;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Multiboard.Data;
using BB.Features.Dice.Multiboard.Views;
using BB.Controllers;

namespace BB.Features.Dice.Multiboard.Actions.ChangeBoard
{
    internal class MultiboardChangeBoardStepActionHandler : IMultiboardChangeBoardStepActionHandler
    {
        private readonly IMultiboardMinigameContext _context;
        private readonly IBoardViewBuilder _boardViewBuilder;
        private readonly IDiceDispatcher _diceDispatcher;

        public MultiboardChangeBoardStepActionHandler(IMultiboardMinigameContext context, IBoardViewBuilder boardViewBuilder, IDiceDispatcher diceDispatcher)
        {
            _context = context;
            _boardViewBuilder = boardViewBuilder;
            _diceDispatcher = diceDispatcher;
        }

        public async Task HandleAsync(ChangeBoardStepActionModel<MultiboardConfigurationModel> actionModel, IMultiboardMinigameView minigameView,
            ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            _context.SetConfiguration(actionModel.Configuration);

            var boardViewResult = await _boardViewBuilder.BuildAsync(token: token);

            // A cancelled build has no board to attach, so the step stops here and the fade stays
            // up.
            if (boardViewResult.IsCancelled)
            {
                return;
            }

            // Here the board was built but never attached to the view, so this method must dispose
            // it itself before abandoning the step.
            if (token.IsCancellationRequested)
            {
                boardViewResult.Result.Dispose();
                return;
            }

            // Round info and meeple position are refreshed only after the new board is attached.
            minigameView.Board = boardViewResult.Result;
            _diceDispatcher.UpdateRoundInfo(_context.WidgetData.CurrentMissionNumber, _context.WidgetData.LastMissionNumber, _context.WidgetData.CurrentMissionRewards);

            minigameView.UpdateMeeplePosition(_context.CurrentTileIndex);

            // Pairs with the ShowChangeBoardFadeAsync call that ends both collect-rewards
            // handlers.
            await minigameView.HideChangeBoardFadeAsync();
        }
    }
}

/*
 * Handles the change-board step in snakes and ladders. It hides the dice and creates a transition
 * view between the current and next board themes. It then applies the new configuration to the
 * context, builds the new board view and waits for RewardsCollected. Only after that does it set
 * up the dashboard and animate the meeple onto the new board. Once the animation ends, the
 * context's current tile becomes the action's first tile and the dispatcher gets the new round
 * info. Each awaited step except the animation is followed by an early return on cancellation.
 */
using BB.Controllers;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Common.Builders;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.GetData.SnakesAndLadders;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.SnakesAndLadders.Commands;
using BB.Features.Dice.SnakesAndLadders.Data;
using BB.Features.Dice.SnakesAndLadders.Views;
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;

namespace BB.Features.Dice.SnakesAndLadders.Actions.ChangeBoard
{
  internal class SnakesAndLaddersChangeBoardActionHandler : ISnakesAndLaddersChangeBoardActionHandler
  {
    private readonly ISnakesAndLaddersChangeBoardAnimator _changeBoardAnimator;
    private readonly ISnakesAndLaddersSetUpDashboardCommand _setUpDashboardCommand;
    private readonly IDiceDispatcher _diceDispatcher;
    private readonly DiceEventAggregator _eventAggregator;
    private readonly IBoardViewBuilder _boardViewBuilder;
    private readonly ISnakesAndLaddersViewsFactory _viewsFactory;
    private readonly ISnakesAndLaddersMinigameContext _context;

    public SnakesAndLaddersChangeBoardActionHandler(DiceEventAggregator eventAggregator,
      ISnakesAndLaddersViewsFactory viewsFactory, ISnakesAndLaddersMinigameContext context,
      IBoardViewBuilder boardViewBuilder,
      ISnakesAndLaddersChangeBoardAnimator changeBoardAnimator,
      ISnakesAndLaddersSetUpDashboardCommand setUpDashboardCommand, IDiceDispatcher diceDispatcher)
    {
      _eventAggregator = eventAggregator;
      _viewsFactory = viewsFactory;
      _context = context;
      _boardViewBuilder = boardViewBuilder;
      _changeBoardAnimator = changeBoardAnimator;
      _setUpDashboardCommand = setUpDashboardCommand;
      _diceDispatcher = diceDispatcher;
    }

    public async Task HandleAsync(ChangeBoardStepActionModel<SnakesAndLaddersConfigurationModel> actionModel,
      ISnakesAndLaddersMinigameView minigameView,
      ControllerBase controller,
      IViewContext viewContext, CancellationToken token)
    {
      await _eventAggregator.HideDiceRequested.Fire();
      if (token.IsCancellationRequested)
      {
        return;
      }

      // The old board theme is read from the context before SetConfiguration runs, while the
      // context still holds the current board. The new board theme comes from the action.
      var boardTransitionView = await _viewsFactory.CreateTransitionViewAsync(_context.ThemeName, _context.Board.ThemeName,
        actionModel.Configuration.Board.ThemeName, token);
      // Only cancellation is checked here; otherwise the result is used as the meeple transition.
      if (boardTransitionView.IsCancelled)
      {
        return;
      }

      minigameView.MeepleTransition = boardTransitionView.Result;
      _context.SetConfiguration(actionModel.Configuration);
      // BuildAsync receives only a flag and the token, not board data, which is why it runs after
      // SetConfiguration.
      var createBoardViewOperation = await _boardViewBuilder.BuildAsync(false, token);
      if (createBoardViewOperation.IsCancelled)
      {
        return;
      }

      // This waits for one RewardsCollected event, or for the token to cancel. The
      // collect-event-rewards handler fires it as the last step of its flow, so the board switch
      // waits for the reward popups.
      await TaskUtils.FromEventSafe(handler => _eventAggregator.RewardsCollected.Fired += handler, handler => _eventAggregator.RewardsCollected.Fired -= handler, token);
      if (token.IsCancellationRequested)
      {
        return;
      }

      await _setUpDashboardCommand.ExecuteAsync(minigameView, token);
      if (token.IsCancellationRequested)
      {
        return;
      }
    
      // The animation gets the tile index from before the change and the new board's first tile.
      // The context's current tile is updated only after the animation returns.
      await _changeBoardAnimator.AnimateAsync(_context.CurrentTileIndex, actionModel.FirstTileIndex, controller.ViewContext, createBoardViewOperation.Result,
        minigameView, token);
      _context.SetCurrentTile(actionModel.FirstTileIndex);
      
      _diceDispatcher.UpdateRoundInfo(_context.WidgetData.CurrentMissionNumber, _context.WidgetData.LastMissionNumber, _context.WidgetData.CurrentMissionRewards);
    }
  }
}

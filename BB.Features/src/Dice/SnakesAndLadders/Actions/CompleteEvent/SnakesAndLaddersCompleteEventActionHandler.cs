/*
 * Handles the complete-event step synchronously. It stops auto roll and pushes the dice's current
 * mission index and the last mission's rewards to the dispatcher as final rewards. It then stores
 * the action's new per-mission rewards in the context. Nothing is awaited, so it returns an
 * already completed task, and the view, controller, view context and token go unused.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.SnakesAndLadders.Data;
using BB.Features.Dice.SnakesAndLadders.Sounds;
using BB.Features.Dice.SnakesAndLadders.Views;
using BB.Features.Dice.SnakesAndLadders.Views.Popups;
using BB.Features.Feed;
using BB.Features.Infra.Coordinators;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.UI.ShowingBehavior;
using BB.Utils;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.SnakesAndLadders.Actions.CompleteEvent
{
  internal class SnakesAndLaddersCompleteEventActionHandler : ISnakesAndLaddersCompleteEventActionHandler
  {
    private readonly ISnakesAndLaddersMinigameContext _context;
    private readonly IDiceDispatcher _diceDispatcher;
    private readonly DiceEventAggregator _diceEventAggregator;

    public SnakesAndLaddersCompleteEventActionHandler(ISnakesAndLaddersMinigameContext context, IDiceDispatcher diceDispatcher, DiceEventAggregator diceEventAggregator)
    {
      _context = context;
      _diceDispatcher = diceDispatcher;
      _diceEventAggregator = diceEventAggregator;
    }

    public Task HandleAsync(CompleteEventStepActionModel actionModel, ISnakesAndLaddersMinigameView minigameView,
      ControllerBase controller,
      IViewContext viewContext, CancellationToken token)
    {
      // WidgetData.LastMissionRewards is read before UpdateRewardsPerMission runs, so the
      // dispatcher gets the values from before that update.
      _diceEventAggregator.AutoRollStopped.Raise();
      // SetCurrentMission
      _diceDispatcher.UpdateCurrentMission(_context.DiceId, _context.CurrentMissionIndex);
      // SetFinalRewards
      _diceDispatcher.UpdateFinalRewards(_context.WidgetData.LastMissionRewards);
      // UpdateRewardsPerMission
      _context.UpdateRewardsPerMission(actionModel.NewRewardsPerMission);
      return Task.CompletedTask;
    }
  }
}

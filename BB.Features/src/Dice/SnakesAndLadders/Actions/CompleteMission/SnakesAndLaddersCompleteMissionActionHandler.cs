/*
 * Handles the complete-mission step synchronously. It raises AutoRollStopped, pushes the dice id
 * and the context's current mission index to the dispatcher, and returns a completed task. The
 * action model, view, controller and token are not used.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.SnakesAndLadders.Data;
using BB.Features.Dice.SnakesAndLadders.Sounds;
using BB.Features.Dice.SnakesAndLadders.Views;
using BB.Features.Infra.Coordinators;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.UI.ShowingBehavior;
using BB.Utils;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.SnakesAndLadders.Actions.CompleteMission
{
  internal class SnakesAndLaddersCompleteMissionActionHandler : ISnakesAndLaddersCompleteMissionActionHandler
  {
    private readonly ISnakesAndLaddersMinigameContext _context;
    private readonly IDiceDispatcher _diceDispatcher;
    private readonly DiceEventAggregator _diceEventAggregator;

    public SnakesAndLaddersCompleteMissionActionHandler(ISnakesAndLaddersMinigameContext context, IDiceDispatcher diceDispatcher, DiceEventAggregator diceEventAggregator)
    {
      _context = context;
      _diceDispatcher = diceDispatcher;
      _diceEventAggregator = diceEventAggregator;
    }
    
    public Task HandleAsync(StepActionModel actionModel, ISnakesAndLaddersMinigameView minigameView,
      ControllerBase controller, IViewContext viewContext, CancellationToken token)
    {
      _diceEventAggregator.AutoRollStopped.Raise();
      // SetCurrentMission
      _diceDispatcher.UpdateCurrentMission(_context.DiceId, _context.CurrentMissionIndex);
      // Unlike the complete-event handler, this leaves final rewards and rewards per mission
      // unchanged.
      return Task.CompletedTask;
    }
  }
}

/*
 * Handles the step that completes an event. It stops auto-roll, sends the context's current
 * mission and last mission rewards to the dice dispatcher, stores the step's new rewards per
 * mission in the shared minigame context, and then rebuilds the dashboard. The returned task is
 * the dashboard setup itself, so the step is not finished until the dashboard is set up.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Multiboard.Commands;
using BB.Features.Dice.Multiboard.Data;
using BB.Features.Dice.Multiboard.Views;

namespace BB.Features.Dice.Multiboard.Actions.CompleteEvent
{
    internal class MultiboardCompleteEventActionHandler : IMultiboardCompleteEventActionHandler
    {
        private readonly IMultiboardMinigameContext _context;
        private readonly IDiceDispatcher _diceDispatcher;
        private readonly DiceEventAggregator _diceEventAggregator;
        private readonly IMultiboardSetUpDashboardCommand _setUpDashboardCommand;

        public MultiboardCompleteEventActionHandler(IMultiboardMinigameContext context, IDiceDispatcher diceDispatcher,
            DiceEventAggregator diceEventAggregator, IMultiboardSetUpDashboardCommand setUpDashboardCommand)
        {
            _context = context;
            _diceDispatcher = diceDispatcher;
            _diceEventAggregator = diceEventAggregator;
            _setUpDashboardCommand = setUpDashboardCommand;
        }

        public Task HandleAsync(CompleteEventStepActionModel actionModel, IMultiboardMinigameView minigameView,
            ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            // Raised first, so auto-roll is stopped before any mission or reward state is changed.
            _diceEventAggregator.AutoRollStopped.Raise();
            
            // The dispatcher is updated before the context's rewards per mission change, so it
            // gets the values the context held when the step arrived.
            _diceDispatcher.UpdateCurrentMission(_context.DiceId, _context.CurrentMissionIndex);
            _diceDispatcher.UpdateFinalRewards(_context.WidgetData.LastMissionRewards);
            
            // Stored before the setup command runs, so the new rewards per mission are already in
            // the context while the dashboard is rebuilt.
            _context.UpdateRewardsPerMission(actionModel.NewRewardsPerMission);
            return _setUpDashboardCommand.ExecuteAsync(minigameView, token);
        }
    }
}

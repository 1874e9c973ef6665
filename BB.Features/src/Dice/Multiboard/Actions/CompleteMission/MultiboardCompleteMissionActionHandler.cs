/*
 * Handles a complete-mission step. It stops auto-roll, sends the context's current mission index
 * to the dice dispatcher, and then rebuilds the dashboard. The step finishes when the dashboard
 * setup task finishes. Unlike the complete-event handler, it changes no rewards.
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

namespace BB.Features.Dice.Multiboard.Actions.CompleteMission
{
    internal class MultiboardCompleteMissionActionHandler : IMultiboardCompleteMissionActionHandler
    {
        private readonly IMultiboardMinigameContext _context;
        private readonly IDiceDispatcher _diceDispatcher;
        private readonly DiceEventAggregator _diceEventAggregator;
        private readonly IMultiboardSetUpDashboardCommand _setUpDashboardCommand;

        public MultiboardCompleteMissionActionHandler(IMultiboardMinigameContext context, IDiceDispatcher diceDispatcher,
            DiceEventAggregator diceEventAggregator, IMultiboardSetUpDashboardCommand setUpDashboardCommand)
        {
            _context = context;
            _diceDispatcher = diceDispatcher;
            _diceEventAggregator = diceEventAggregator;
            _setUpDashboardCommand = setUpDashboardCommand;
        }

        /// <summary>
        /// Takes the base StepActionModel because the processor selects this step by its Type value
        /// and not by a model class.
        /// </summary>
        public Task HandleAsync(StepActionModel actionModel, IMultiboardMinigameView minigameView, ControllerBase controller,
            IViewContext viewContext, CancellationToken token)
        {
            // Auto-roll is stopped before the dispatcher or the dashboard sees the new mission.
            _diceEventAggregator.AutoRollStopped.Raise();
            
            _diceDispatcher.UpdateCurrentMission(_context.DiceId, _context.CurrentMissionIndex);

            // The setup task is returned directly, so the caller waits for the dashboard rebuild.
            return _setUpDashboardCommand.ExecuteAsync(minigameView, token);
        }
    }
}

/*
 * Plays the move to the next mission within an event. It stops auto roll, reports the current
 * mission index, builds the goal for that mission and then updates the dashboard. Goal creation is
 * awaited first, and a cancellation at that point skips the dashboard update. UpdateDashboardAsync
 * sets every mission card's state from the context. It then either sets all goal icons directly,
 * when the current mission is the first, or animates the previous icon to completed and the
 * current one to active.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Dice.Adventure.Commands;
using BB.Features.Dice.Adventure.Data;
using BB.Features.Dice.Adventure.Sounds;
using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Adventure.Views.Dashboard;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Utils;

namespace BB.Features.Dice.Adventure.Actions.CompleteMission
{
    internal class AdventureCompleteMissionActionHandler : IAdventureCompleteMissionActionHandler
    {
        private readonly IAdventureMinigameContext _context;
        private readonly IDiceDispatcher _diceDispatcher;
        private readonly DiceEventAggregator _diceEventAggregator;
        
        private readonly ICreateAndSetupGoalCommand _createAndSetupGoalCommand;

        public AdventureCompleteMissionActionHandler(
            IAdventureMinigameContext context,
            IDiceDispatcher diceDispatcher,
            DiceEventAggregator diceEventAggregator,
            ICreateAndSetupGoalCommand createAndSetupGoalCommand)
        {
            _context = context;
            _diceDispatcher = diceDispatcher;
            _diceEventAggregator = diceEventAggregator;
            _createAndSetupGoalCommand = createAndSetupGoalCommand;
        }

        public async Task HandleAsync(
            StepActionModel actionModel, 
            IAdventureMinigameView minigameView,
            ControllerBase controller,
            IViewContext viewContext,
            CancellationToken token)
        {
            // Raised before any await, so auto roll stops even when the later steps are cancelled.
            _diceEventAggregator.AutoRollStopped.Raise();
            _diceDispatcher.UpdateCurrentMission(_context.DiceId, _context.CurrentMissionIndex);

            await _createAndSetupGoalCommand.ExecuteAsync(minigameView, token);
            if (token.IsCancellationRequested)
            {
                return;
            }
            
            await UpdateDashboardAsync(minigameView.Dashboard, token);
        }

        private async Task UpdateDashboardAsync(
            IAdventureDashboardView dashboardView,
            CancellationToken token)
        {
            var missionViews = dashboardView.Missions;
            var currentMissionIndex = _context.CurrentMissionIndex;
            // Index 0 has no previous mission whose icon could animate to completed, so that case
            // takes the non-animated branch.
            var isFirstMission = currentMissionIndex == 0;
            
            // ForEach passes each view with its index, pairing view i with _context.Missions[i].
            // The context must list at least as many missions as there are views.
            missionViews.ForEach((m, i) => m.SetState(_context.Missions[i].State));
            
            if (isFirstMission)
            {
                // Sets every icon at once, with no animation.
                missionViews.ForEach((m, i) => m.GoalIcon.SetState(i, _context.Missions[i].State));
            }
            else
            {
                // Example: with currentMissionIndex 2, icon 1 animates to completed and then icon
                // 2 to active. Icons 0 and 3 onward keep their state in this branch. Cancellation
                // between the two stops before the current icon turns active.
                await missionViews[currentMissionIndex - 1].GoalIcon.ToCompletedAsync(currentMissionIndex-1);
                if (token.IsCancellationRequested)
                {
                    return;
                }
                
                await missionViews[currentMissionIndex].GoalIcon.ToActiveAsync(currentMissionIndex);
            }
        }
    }
}

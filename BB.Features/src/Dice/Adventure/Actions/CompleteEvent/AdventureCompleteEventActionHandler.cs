/*
 * Plays the end of an adventure event. It stops auto roll, reports the current mission and stores
 * the step's new rewards per mission. It then redraws every mission card on the dashboard from the
 * context and finally builds the next goal. Mission view i is paired with _context.Missions[i],
 * and the rewards components are filled one after another, each awaited before the next starts.
 * Cancellation ends the work at the first check that sees it, leaving later missions unrefreshed
 * and no goal created.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Dice.Adventure.Commands;
using BB.Features.Dice.Adventure.Data;
using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Adventure.Views.Dashboard;
using BB.Features.Dice.Common;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Rewards.Command;

namespace BB.Features.Dice.Adventure.Actions.CompleteEvent
{
    internal class AdventureCompleteEventActionHandler : IAdventureCompleteEventActionHandler
    {
        private readonly IAdventureMinigameContext _context;
        private readonly IDiceDispatcher _diceDispatcher;
        private readonly DiceEventAggregator _diceEventAggregator;
        
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly ICreateAndSetupGoalCommand _createAndSetupGoalCommand;

        public AdventureCompleteEventActionHandler(
            IAdventureMinigameContext context,
            IDiceDispatcher diceDispatcher,
            DiceEventAggregator diceEventAggregator,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            ICreateAndSetupGoalCommand createAndSetupGoalCommand)
        {
            _context = context;
            _diceDispatcher = diceDispatcher;
            _diceEventAggregator = diceEventAggregator;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _createAndSetupGoalCommand = createAndSetupGoalCommand;
        }

        public async Task HandleAsync(
            CompleteEventStepActionModel actionModel,
            IAdventureMinigameView minigameView,
            ControllerBase controller,
            IViewContext viewContext,
            CancellationToken token)
        {
            // Raised before any await, so auto roll stops even if the rest of the work is
            // cancelled.
            _diceEventAggregator.AutoRollStopped.Raise();
            _diceDispatcher.UpdateCurrentMission(_context.DiceId, _context.CurrentMissionIndex);

            // Done before the loop reads each mission's rewards from the context.
            _context.UpdateRewardsPerMission(actionModel.NewRewardsPerMission);

            // The loop bound comes from the views, so _context.Missions must have at least as many
            // entries as the dashboard has mission views. With no views, only the goal is set up.
            for (var i = 0; i < minigameView.Dashboard.Missions.Length; i++)
            {
                var missionView = minigameView.Dashboard.Missions[i];
                var mission = _context.Missions[i];

                // Example: with three mission views, only i = 2 is last, and only that view is
                // cast to IAdventureDashboardLastMissionView to take the event rewards.
                var isLastMission = i == minigameView.Dashboard.Missions.Length - 1;
                
                missionView.SetState(mission.State);
                missionView.GoalIcon.SetState(i, mission.State);
                
                // The token check after this await stops the loop, so no later mission and no goal
                // is touched after cancellation.
                await _setupRewardsComponentCommand.ExecuteAsync(missionView.RewardsComponent, mission.DashboardRewards, token);
                if (token.IsCancellationRequested)
                {
                    return;
                }
                
                if (isLastMission)
                {
                    // The last view also shows the event rewards, taken from that mission's
                    // MinimapRewards. The cast throws if this view does not implement
                    // IAdventureDashboardLastMissionView.
                    await _setupRewardsComponentCommand.ExecuteAsync(
                        ((IAdventureDashboardLastMissionView)missionView).EventRewardsComponent,
                        mission.MinimapRewards, 
                        token);
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                }
            }

            // Reached only when no check saw cancellation. The token is still passed so that goal
            // setup itself can be cancelled.
            await _createAndSetupGoalCommand.ExecuteAsync(minigameView, token);
        }
    }
}

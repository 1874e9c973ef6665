/*
 * Refreshes the dashboard of an existing snakes-and-ladders popup from the shared context. It sets
 * the one-based round counter, the event rewards container state, the current mission's rewards
 * and, unless this is the last mission, the event rewards. If the token is cancelled after the
 * round rewards, the method returns before the event rewards are set up.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.SnakesAndLadders.Data;
using BB.Features.Dice.SnakesAndLadders.Views;
using BB.Features.Rewards.Command;

namespace BB.Features.Dice.SnakesAndLadders.Commands
{
    internal class SnakesAndLaddersSetUpDashboardCommand : ISnakesAndLaddersSetUpDashboardCommand
    {
        private readonly ISnakesAndLaddersMinigameContext _context;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        public SnakesAndLaddersSetUpDashboardCommand(ISnakesAndLaddersMinigameContext context, ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _context = context;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        public async Task ExecuteAsync(ISnakesAndLaddersMinigameView minigameView, CancellationToken token)
        {
            minigameView.Dashboard.SetRoundProgress(_context.CurrentMissionIndex + 1, _context.Missions.Count);
            minigameView.Dashboard.SetEventRewardsContainerState(_context.IsLastMission);
            // Indexing Missions by CurrentMissionIndex requires that index to be inside the list.
            await _setupRewardsComponentCommand.ExecuteAsync(minigameView.Dashboard.RoundRewardsComponent, _context.Missions[_context.CurrentMissionIndex].DashboardRewards, token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            if (!_context.IsLastMission)
            {
                await _setupRewardsComponentCommand.ExecuteAsync(minigameView.Dashboard.EventRewardsComponent, _context.EventRewards, token);
            }
        }
    }
}

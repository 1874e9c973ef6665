/*
 * Refreshes the multiboard dashboard from the shared context. It first sets round, lap, header and
 * mission progress at once, then awaits the round rewards setup and, unless the current mission is
 * the last one, the event rewards setup.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Multiboard.Data;
using BB.Features.Dice.Multiboard.Views.Components;
using BB.Features.Dice.Multiboard.Views;
using BB.Features.Rewards.Command;

namespace BB.Features.Dice.Multiboard.Commands
{
    internal class MultiboardSetUpDashboardCommand : IMultiboardSetUpDashboardCommand
    {
        private readonly IMultiboardMinigameContext _context;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        public MultiboardSetUpDashboardCommand(IMultiboardMinigameContext context, ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _context = context;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        public async Task ExecuteAsync(IMultiboardMinigameView minigameView, CancellationToken token)
        {
            IMultiboardDashboardComponent dashboard = minigameView.Dashboard;

            // The round is shown 1-based: index 2 with 4 missions displays 3 of 4. The same index
            // is used for Missions below, so it must be in range.
            dashboard.SetRoundProgress(_context.CurrentMissionIndex + 1, _context.Missions.Count);
            dashboard.SetEventRewardsContainerState(_context.IsLastMission);
            dashboard.SetLapsProgress(_context.CurrentLap, _context.TotalLaps);
            dashboard.SetHeader(_context.TotalLaps);
            dashboard.SetMissionProgress(_context.CurrentProgressBarValue, _context.MinProgressBarValue, _context.MaxProgressBarValue);

            await _setupRewardsComponentCommand.ExecuteAsync(dashboard.RoundRewardsComponent, _context.Missions[_context.CurrentMissionIndex].DashboardRewards, token);
            
            // Stops before the event rewards if the token was cancelled while the round rewards
            // were set up.
            if (token.IsCancellationRequested)
            {
                return;
            }
            
            // Event rewards are set up only when this is not the last mission. The container state
            // set above gets the same IsLastMission flag.
            if (_context.IsLastMission == false)
            {
                await _setupRewardsComponentCommand.ExecuteAsync(dashboard.EventRewardsComponent, _context.EventRewards, token);
            }
        }
    }
}

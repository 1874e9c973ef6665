/*
 * Splits a tournament process-rewards response into player-tournament credit rewards and the full
 * reward list. It passes their ids to the shared rewards handler along with the given controller
 * and view context. IsCreditsContains tells callers whether HandleCreditsAsync has anything to
 * process.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.PlayerTournament.Communication.Model;
using BB.Features.Rewards;
namespace BB.Features.PlayerTournament.Common
{
    internal class TournamentRewardHandler : ITournamentRewardHandler
    {
        private readonly ControllerBase _controller;
        private readonly IViewContext _viewContext;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly List<RewardDto> _tournamentCreditsRewards;
        private readonly List<RewardDto> _allRewards;

        public TournamentRewardHandler(
            ControllerBase controller, 
            IViewContext viewContext,
            IRewardsHandler rewardsHandler, 
            TournamentProcessRewardsResponse response)
        {
            _controller = controller;
            // A null view context falls back to the controller's own, so the controller must then
            // be non-null.
            _viewContext = viewContext ?? controller.ViewContext;
            _rewardsHandler = rewardsHandler;
            // Both lists are built once here, so later changes to the response's reward collection
            // do not reach them.
            _allRewards = response.rewards.ToList();
            _tournamentCreditsRewards = GetTournamentCreditRewards(response.rewards);
        }
        
        public bool IsCreditsContains => _tournamentCreditsRewards.Count > 0;

        public Task HandleCreditsAsync()
        {
            // Credit rewards are handled with the remaining-rewards settings.
            var rewards = _tournamentCreditsRewards.Select(r => r.Id).ToArray();
            return _rewardsHandler.HandleAsync(
                _controller, 
                rewards, 
                RewardsHandlerSettings.RemainingRewardsHandlerSettings, 
                _viewContext);
        }
        
        public Task HandleOthersAsync()
        {
            // Passes every reward id from the response, the credit rewards included, with null
            // settings.
            var rewards = _allRewards.Select(r => r.Id).ToArray();
            return _rewardsHandler.HandleAsync(_controller, rewards, null, _viewContext);
        }

        private static List<RewardDto> GetTournamentCreditRewards(IEnumerable<RewardDto> rewards)
        {
            // A reward counts as a credit only when its event is PlayerTournament and its type is
            // Credits.
            return rewards
                .Where(r=>r.event_id == RewardEvent.PlayerTournament && r.type_id == RewardType.Credits)
                .ToList();
        }
    }
}

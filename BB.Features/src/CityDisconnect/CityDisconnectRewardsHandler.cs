/*
 * Sorts a batch of reward records into four groups and passes each non-empty group to the shared
 * rewards handler. The groups are container rewards, level-up rewards, main rewards and map
 * rewards. The four calls are chained on one Flow in that order. Container and level-up rewards
 * always use the default settings. Main and map rewards use the last-round settings, or their
 * new-UI variant when newUiEnabled is set. Map rewards are processed only when processMapRewards
 * is true.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using Core.Utils;

namespace BB.Features.CityDisconnect
{
	internal class CityDisconnectRewardsHandler : ICityDisconnectRewardsHandler
	{
		private readonly IRewardsHandler _rewardsHandler;

		public CityDisconnectRewardsHandler(IRewardsHandler rewardsHandler)
		{
			_rewardsHandler = rewardsHandler;
		}

		public Task HandleAsync(ControllerBase controller, IDataEnumerator<RewardDto> rewardsDto, bool processMapRewards, bool newUiEnabled)
		{
			// Enumerate is called once and the result is kept as an array, so all four selectors
			// filter the same snapshot.
			var rewards = rewardsDto.Enumerate().ToArray();
			var mainRewardsHandlerSettings = newUiEnabled
                                                ? RewardsHandlerSettings.LastRoundWithNewUiRewardsHandlerSettings
                                                : RewardsHandlerSettings.LastRoundRewardsHandlerSettings;
			// CancellationToken.None means the flow cannot be cancelled from outside once it
			// starts.
			return new Flow(CancellationToken.None, "CityDisconnectRewardsHandlerFlow")
			       .WithTask(() => HandleRewardsAsync(controller, SelectContainerRewards(rewards), RewardsHandlerSettings.DefaultRequested))
			       .WithTask(() => HandleRewardsAsync(controller, SelectLevelUpRewards(rewards), RewardsHandlerSettings.DefaultRequested))
			       .WithTask(() => HandleRewardsAsync(controller, SelectMainRewards(rewards), mainRewardsHandlerSettings))
			       .WithTask(() => processMapRewards ? HandleRewardsAsync(controller, SelectMapRewards(rewards), mainRewardsHandlerSettings) : Task.CompletedTask)
			       .Run();
		}

        /// <summary>
        /// Any reward with the level-up event goes to the level-up batch, even a container. Map
        /// rewards are not filtered out here, so a map container reward also appears in the map
        /// batch.
        /// </summary>
        private long[] SelectContainerRewards(RewardDto[] rewards)
        {
            return rewards.Where(r => r.type_id == RewardType.RewardContainer && r.event_id != RewardEvent.LevelUp).Select(r => r.Id).ToArray();
        }

		private long[] SelectLevelUpRewards(RewardDto[] rewards)
        {
            return rewards.Where(r => r.event_id == RewardEvent.LevelUp).Select(r => r.Id).ToArray();
        }

        private long[] SelectMainRewards(RewardDto[] rewards)
        {
            // Main rewards are everything left over: not handled on the map, not a container, and
            // not a level-up.
            return rewards.Where(r => !r.IsHandledOnMapReward() && r.type_id != RewardType.RewardContainer && r.event_id != RewardEvent.LevelUp).Select(r => r.Id)
                              .ToArray();
        }
        
        private long[] SelectMapRewards(RewardDto[] rewards)
        {
            return rewards.Where(r => r.IsHandledOnMapReward()).Select(r => r.Id).ToArray();
        }
        
        private Task HandleRewardsAsync(ControllerBase controller, long[] rewardIds, RewardsHandlerSettings rewardsHandlerSetting)
        {
            // An empty batch skips the handler call, so a group with no ids never reaches
            // IRewardsHandler.
            if (rewardIds.Length == 0)
            {
                return Task.CompletedTask;
            }

            return _rewardsHandler.HandleAsync(controller, rewardIds, rewardsHandlerSetting);
        }
	}
}

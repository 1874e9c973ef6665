/*
 * Builds an objective view model from an objective model and the milestone's current progress
 * data. When there is more than one power-up reward, they are merged into a single power-up entry
 * with the summed amount, and the originals are passed separately. The availability and current
 * flags come from collection state, progress and objective type.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Rewards;
using BB.Features.Feed;
using BB.Features.Models.Rewards;

namespace BB.Features.MapMilestones.Models
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class MapMilestoneObjectiveViewModelFactory : IMapMilestoneObjectiveViewModelFactory
    {
        private readonly IMapMilestonesDataFacade _dataFacade;

        public MapMilestoneObjectiveViewModelFactory(IMapMilestonesDataFacade dataFacade)
        {
            _dataFacade = dataFacade;
        }

        public MapMilestoneObjectiveViewModel Create(MapMilestoneObjectiveModel model, MapMilestoneData data)
        {
            // Rewards processing
            var rewards = _dataFacade.EnumerateRewards(model.Rewards);
            var rewardViewModels = new List<RewardModel>();

            // For example, Coins 100, Powerups 2 and Powerups 3 give a count of 2. The list then
            // becomes Coins 100 plus one Powerups 5 entry with a new id and ItemId 0, and powerUps
            // holds the two originals.
            var powerUpsRewardsCount = rewards.Count(x => x.Type == RewardType.Powerups);
            // Stays null when there are zero or one power-up rewards.
            List<RewardModel> powerUps = null;
            if (powerUpsRewardsCount > 1) // 1 PU reward is exaptable
            {
                powerUps = new List<RewardModel>(powerUpsRewardsCount);
                long powerUpsTotalRewardAmount = default;
                foreach (var rewardModel in rewards)
                {
                    if (rewardModel.Type == RewardType.Powerups)
                    {
                        powerUpsTotalRewardAmount += rewardModel.Amount;
                        powerUps.Add(rewardModel);
                    }
                    else
                    {
                        rewardViewModels.Add(rewardModel);
                    }
                }

                // adding common powerups reward with total amount
                var powerUpsReward = new RewardModel
                {
                    Id = RewardGuidGenerator.Generate(),
                    Amount = powerUpsTotalRewardAmount,
                    Type = RewardType.Powerups,
                    ItemId = 0
                };
                rewardViewModels.Add(powerUpsReward);
            }
            else
            {
                foreach (var rewardModel in rewards)
                {
                    rewardViewModels.Add(rewardModel);
                }
            }

            // Available means not yet collected and required progress reached: with current
            // progress 60, an objective requiring 50 is available and one requiring 70 is not.
            var isAvailable = !model.IsCollected && !(model.RequiredProgress > data.CurrentProgress);
            // Current marks the objective whose type matches the milestone's active objective
            // type.
            var isCurrent = model.Type == data.ObjectiveType;

            var viewModel = new MapMilestoneObjectiveViewModel(model.ObjectiveId, model.RequiredProgress, model.Type,
                rewardViewModels, model.IsCollected, isAvailable, isCurrent, powerUps);

            return viewModel;
        }
    }
}

/*
 * Builds per-city reward groupings from an array of reward models. Each reward is wrapped with a
 * city id taken from its options, or from its collection item's collection when the game session
 * has an item for the reward's ItemId. Rewards whose city id stays zero or below are dropped. The
 * rest are grouped by city, and each group is paired with a city facade from the injected factory
 * and built into a RewardsGrouping.
 */
using System;
using System.Linq;
using BB.Features.City.Tiers;
using BB.Features.Communication;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.Utils;
using XLog;

namespace BB.Features.Rewards.Grouping
{
    internal class RewardsGrouper : IRewardsGrouper
    {
        private readonly Communication.GameSession        _gameSession;
        private readonly Func<int, BB.Features.City.ICityFacade> _cityFacadeFactory;

        private static readonly Logger Log = LogManager.Default.GetLogger("RewardsGrouper");

        public RewardsGrouper(
            Communication.GameSession gameSession, 
            Func<int, BB.Features.City.ICityFacade> cityFacadeFactory
        )
        {
            _gameSession      = gameSession;
            _cityFacadeFactory = cityFacadeFactory;
        }

        public RewardsGrouping[] GroupCollectionItemsByCities(RewardModel[] rewards)
        {
            Log.Trace($"Processing rewards. Count: {rewards.Length}");
            
            // LINQ GroupBy keeps the first-seen order of cities and the input order within each
            // group, and RewardsGrouping relies on that order.
            return rewards
                .Select(CreateRewardGrouping)
                .Where(x => x.CityId > 0)
                .GroupBy(x => x.CityId)
                .Select(x =>
                    new RewardsGrouping(
                        _cityFacadeFactory(x.Key),
                        x.ToArray()
                    )
                )
                .ToArray();
        }

        /// <summary>
        /// The collection item's city wins over the options city, so options city 3 with an item in
        /// a city-5 collection gives 5.
        /// </summary>
        private CityRewardsGrouping CreateRewardGrouping(RewardModel reward)
        {
            Log.Trace($"Creating city reward grouping for reward: {reward}");
            var rewardGrouping = new CityRewardsGrouping() {Reward = reward};
            if(reward.Options != null)
            { 
                rewardGrouping.CityId = reward.Options.CityId;
            }
            // For non-collection rewards CollectionItem stays null. If the lookup finds no item,
            // the city id from options, or 0 without options, is kept.
            if (reward.Type == RewardType.Collection)
            {
                rewardGrouping.CollectionItem = GetRewardCollectionItem(reward);
                if (rewardGrouping.CollectionItem != null)
                {
                    rewardGrouping.CityId = rewardGrouping.CollectionItem.TierCollection.Collection.CityId;
                }
            }
            
            return rewardGrouping;
        }

        private CollectionItem GetRewardCollectionItem(RewardModel reward)
        {
            Log.Trace($"Getting collection item {reward.ItemId} for reward");
            return _gameSession
                .CollectionItemsById
                .GetWithDefault(reward.ItemId, null);
        }
    }
}

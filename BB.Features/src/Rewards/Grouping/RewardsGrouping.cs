/*
 * Summarizes one city's rewards for display: the city, its current tier state, the first
 * collection met among the rewards, and the collection items those rewards claim. The constructor
 * records which claimed items were still uncollected at that moment. Later reads of
 * JustCollectedItems and HasJustCollectedItems compare against the live IsCollected flags, so
 * items that become collected after construction count as just collected. All array properties are
 * rebuilt on each access.
 */
using System;
using System.Linq;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.Rewards.Grouping
{
    public class RewardsGrouping
    {
        public readonly TierCollection TierCollection;
        public readonly Collection Collection;

        public readonly RewardModel[]    Rewards;
        public readonly CollectionItem[] CollectionItems;

        public readonly CityModel City;
        public readonly bool HasCollectionJustCompleted;
        public readonly bool HasCityMultipleCollections;
        private readonly int[] _notCollectedItemsIds;
        public readonly bool IsCityGoldPlus;
        public readonly int CurrentTierNumber;

        public RewardsGrouping(
            City.ICityFacade cityFacade, 
            CityRewardsGrouping[] cityRewardsGroupings
        )
        {
            City = cityFacade.City;
            // True when any reward in the group is a turn-in event paying a city coin.
            HasCollectionJustCompleted = cityRewardsGroupings
                .Any(x => x.Reward.Event == RewardEvent.Turnin  &&
                          x.Reward.Type  == RewardType.CityCoin);
            HasCityMultipleCollections = cityFacade.TiersInfo.HasMultipleCollections;
            var tier = cityFacade.TiersInfo.GetCurrentTier();
            IsCityGoldPlus = tier.IsInRecompleteState();
            CurrentTierNumber = tier.Number;
            // Taken from the first reward that has a collection item. It is null when there is
            // none, and Collection is then null too.
            TierCollection = cityRewardsGroupings
                .FirstOrDefault(x => x.CollectionItem != null)
                ?.CollectionItem.TierCollection;

            Collection = TierCollection?.Collection;

            //Order is important for Rewards !!!
            Rewards = cityRewardsGroupings
                .Select(x => x.Reward)
                .ToArray();

            // Only collection rewards with Amount above zero mark an item as claimed, so
            // zero-amount rewards keep their item out of CollectionItems.
            int[] claimedCollectionItemsIds = PositiveAmountCollectionRewards
                .Select(r => r.ItemId)
                .ToArray();
            
            //Order is important for CollectionItems !!!
            CollectionItems = cityRewardsGroupings
                .Select(x => x.CollectionItem)
                .Where(x => x != null && x.Id.In(claimedCollectionItemsIds))
                .Distinct()
                .ToArray();
            
            // Snapshot taken now. An item already collected at construction can never appear as
            // just collected.
            _notCollectedItemsIds = CollectionItems
                .Where(x => !x.IsCollected)
                .Select(x => x.Id)
                .ToArray();
        }
        
        public CollectionItem[] JustCollectedItems => CollectionItems
            .Where(x => x.IsCollected && _notCollectedItemsIds.Contains(x.Id))
            .ToArray();

        public RewardModel[] CollectionRewards => Rewards
            .Where(x => x.Type == RewardType.Collection)
            .ToArray();

        /// <summary>
        /// Keeps every reward except duplicate-item coin rewards from the treasure event.
        /// </summary>
        public RewardModel[] CollectionCompelePopupRewards => Rewards
            .Where(x => x.Event != RewardEvent.BlitzyTreasureDuplicateItemCoins)
            .ToArray();
        
        public RewardModel[] PositiveAmountCollectionRewards => Rewards
            .Where(x => x.Type == RewardType.Collection && x.Amount > 0)
            .ToArray();
        
        public bool HasJustCollectedItems => CollectionItems
            .Any(x => x.IsCollected && _notCollectedItemsIds.Contains(x.Id));

        /// <summary>
        /// All returns true on an empty sequence, so this is true when nothing was just collected.
        /// </summary>
        public bool AreCollectedItemsFromTheCurrentTier => JustCollectedItems
            .All(x => x.CollectionNumber == CurrentTierNumber);
    }
}

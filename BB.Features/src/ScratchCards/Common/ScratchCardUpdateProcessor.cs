/*
 * Keeps the current scratch-card balance and available card type as observables. It exposes them
 * through read-only properties and change events. The values are updated either from rewards or by
 * direct setters. Give reads a reward's featured-dock top item and writes its additional item type
 * to the badge repository. It stores the same value, cast, as the card type, and adds the reward's
 * points to the balance unless the reward's event belongs to the scratch-card event group.
 */
using System;
using System.Linq;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Models.Rewards;
using BB.Features.ScratchCards.Models;
using BB.Utils;

namespace BB.Features.ScratchCards.Common
{
    
    internal class ScratchCardsUpdateProcessor : IScratchCardsEventDispatcher, IScratchCardsEventProducer, IScratchCardsDataUpdater
    {
        /// <summary>
        /// Starts at 0 points and the Default card type until the first update.
        /// </summary>
        private readonly ObservableObject<int>                       _balanceObservable       = new ObservableObject<int>(0);
        private readonly ObservableObject<ScratchCardsCardType>      _availableCardObservable = new ObservableObject<ScratchCardsCardType>(ScratchCardsCardType.Default);

        private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;

        public ScratchCardsUpdateProcessor(
            IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository)
        {
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
        }
        
        public ScratchCardsCardType                      AvailableCardType             => _availableCardObservable.Value;
        /// <summary>
        /// Subscribing attaches the handler directly to the observable's ValueChanged, so handlers
        /// fire from the observable whenever its value is set through any of this class's update
        /// paths.
        /// </summary>
        public event Action<ScratchCardsCardType>        AvailableCardChanged
        {
            add             => _availableCardObservable.ValueChanged    += value;
            remove          => _availableCardObservable.ValueChanged    -= value;
        }
        public int                                       Balance                       => _balanceObservable.Value;
        public event Action<int>                         BalanceUpdated
        {
            add             => _balanceObservable.ValueChanged    += value;
            remove          => _balanceObservable.ValueChanged    -= value;
        }

        public void Give(RewardModel reward)
        {
            // A reward without options or without a top item changes nothing here, including the
            // balance.
            if (reward.Options?.FeaturedDockTopItem != null)
            {
                var nextItemType = reward.Options.FeaturedDockTopItem.AdditionalItemType;
                
                _featuredDocksBadgeDataRepository.UpdateAdditionalItemType(
                    type: ItemType.ScratchCards, 
                    id: reward.Options.ScratchCards.Id,
                    additionalItemType: nextItemType);
                
                // The same numeric value is used for the repository entry and the card type.
                _availableCardObservable.Value = (ScratchCardsCardType)nextItemType;
                
                // Points are added only when the reward's event matches none of the grouped
                // scratch-card events. For example, a balance of 10 and a reward of 5 points gives
                // 15 for an unlisted event, and stays 10 for a listed one.
                if (RewardEventGroups.ScratchCardsEvents.All(x => !(reward.Event == x)))
                {
                    _balanceObservable.Value += reward.Options.ScratchCards.Points;
                }
            }
        }

        public void UpdateAvailableCardType(ScratchCardsCardType cardType)
        {
            _availableCardObservable.Value = cardType;
        }
        
        /// <summary>
        /// Replaces the balance outright rather than adding to it.
        /// </summary>
        public void UpdateBalance(int value)
        {
            _balanceObservable.Value = value;
        }
    }
}

/*
 * Keeps the inventory coin total in step with grants, spends and server updates, and raises
 * Changed with the new and previous totals. Give and Take apply the amount directly, while Process
 * works out the change from the server's coin figure.
 */
using System;
using BB.Features.Communication;
using BB.Features.Communication.User.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.User.Models;

namespace BB.Features.User.Inventory.Coins
{
    public class CoinsUpdateProcessor : ICheckUpdatesResponseProcessor, ICoinsEventDispatcher, ICoinsEventProducer, IWidgetEventProducer
    {
        private readonly IRewardsRepository _rewardsRepository;
        private readonly GameSession _session;

        public event Action<long, long> Changed = (a, b) => { };

        public CoinsUpdateProcessor(GameSession session, IRewardsRepository rewardsRepository)
        {
            _session = session;
            _rewardsRepository = rewardsRepository;
        }

        public void Give(long amount) => OnCoinsChange(_session.UserInventory, amount);

        public void Take(long amount) => OnCoinsChange(_session.UserInventory, -amount);

        public void Process(CheckUpdatesResponse response)
        {
            var userInventory = _session.UserInventory;
            // The difference between the server and local totals is reduced by every coin reward
            // in the rewards repository. Example: a server total of 1000, a local total of 700 and
            // rewards of 200 give a change of 100.
            long diff = response.header.coins - userInventory.Coins;

            foreach (var reward in _rewardsRepository.Get(RewardType.Coins))
                diff -= reward.Amount;

            OnCoinsChange(userInventory, diff);
        }

        private void OnCoinsChange(UserInventoryModel userInventory, long amount)
        {
            // A zero change leaves the total alone and raises no event.
            if (amount == 0)
                return;
            long prevValue = userInventory.Coins;

            userInventory.Coins += amount;

            Changed(userInventory.Coins, prevValue);
        }
    }
}

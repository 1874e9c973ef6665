/*
 * Keeps the session's credit balance in step with local grants and server updates. Give and Take
 * both go through one helper that applies a signed change and raises Changed with the new and
 * previous balances. Process reconciles the balance against the credits reported in a
 * check-updates header.
 */
using System;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.User.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;

namespace BB.Features.User.Inventory.Credits
{
    public class CreditsUpdateProcessor : ICheckUpdatesResponseProcessor, ICreditsEventDispatcher, ICreditsEventProducer, IWidgetEventProducer
    {
        private readonly GameSession _session;
        
        private readonly IRewardsRepository _rewardsRepository;

        /// <summary>
        /// Arguments are the new balance first, then the previous one.
        /// </summary>
        public event Action<long, long> Changed = (a, b) => { };

        public CreditsUpdateProcessor(GameSession session, IRewardsRepository rewardsRepository)
        {
            _session = session;
            _rewardsRepository = rewardsRepository;
        }

        public void Give(long amount)
        {
            OnCreditsChanged(amount);
        }

        public void Take(long amount)
        {
            OnCreditsChanged(-amount);
        }

        public void Process(CheckUpdatesResponse response)
        {
            SyncHeader(response);
        }

        private void OnCreditsChanged(long amount)
        {
            // A zero change is dropped, so Changed fires only when the balance actually moves.
            if (amount != 0)
            {
                var previous = _session.UserInventory.Credits;

                _session.UserInventory.Credits += amount;

                Changed(_session.UserInventory.Credits, previous);
            }
        }
        
	    private void SyncHeader(CheckUpdatesResponse response)
        {
            var diff = response.header.credits - _session.UserInventory.Credits;

            // Credit rewards are left out of the correction; for example, a header of 1500, a
            // local balance of 1000 and rewards of 300 give a diff of 500 - 300 = 200.
            var receivedRewards = _rewardsRepository.Get(RewardType.Credits);
            
            if (receivedRewards.Any())
            {
                diff -= receivedRewards.Sum(r => r.Amount);
            }
            
            if (diff != 0)
            {
                OnCreditsChanged(diff);
            }
        }
    }
}

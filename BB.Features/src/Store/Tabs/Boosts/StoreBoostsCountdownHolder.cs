/*
 * Drives boost countdowns on the balance tile. A looped GameTimer runs on the given frame pulse,
 * and on each tick it sends the remaining time of each unexpired boost to the table component. It
 * drops boosts that have expired and raises Expired once for each. SetBoosts must be called before
 * the first tick, because the list starts null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Store.Tabs.Boosts.Models;
using BB.Features.Store.Tabs.Boosts.Views;
using Monosyne;

namespace BB.Features.Store.Tabs.Boosts
{
    internal class StoreBoostsCountdownHolder : IStoreBoostsCountdownHolder
    {
        /// <summary>
        /// Starting with an empty delegate lets Expired(boost) be invoked without a null check.
        /// </summary>
        public event Action<StoreBoostModel> Expired = delegate { };
        
        private readonly IBoostsBalanceTileTableComponent _tableComponent;
        private readonly GameTimer _gameTimer;

        private List<StoreBoostModel> _boosts;

        public StoreBoostsCountdownHolder(
            IFramePulse pulser,
            IBoostsBalanceTileTableComponent tableComponent)
        {
            _tableComponent = tableComponent;
            _gameTimer = new GameTimer(500f, pulser, GameTimer.TimerMode.Looped);
            _gameTimer.Elapsed += OnElapsed;
        }

        public void SetBoosts(List<StoreBoostModel> boosts)
        {
            // Copies the list, so removals on expiry do not change the caller's list.
            _boosts = boosts.ToList();
        }

        public void Dispose()
        {
            _gameTimer.Elapsed -= OnElapsed;
            _gameTimer.Stop();
        }

        private void OnElapsed()
        {
            var expiredBoosts = new List<StoreBoostModel>();
            foreach (var boost in _boosts)
            {
                if (boost.Expired)
                {
                    expiredBoosts.Add(boost);
                }
                else
                {
                    // Remaining time is the expiration minus Time.Now.
                    TimeSpan remainingTime = boost.Expiration.Subtract(Time.Now);
                    _tableComponent.UpdateTime(boost, remainingTime);
                }
            }

            // Expired boosts are removed in a second pass, because removing them inside the first
            // foreach would break its enumerator.
            foreach (var boost in expiredBoosts)
            {
                _boosts.Remove(boost);
                Expired(boost);
            }
        }
    }
}

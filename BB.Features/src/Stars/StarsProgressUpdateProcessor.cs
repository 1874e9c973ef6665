/*
 * Applies star and progress gains to the session's per-city StarsProgressItem and raises an event
 * for each gain. GiveStars also adds the amount to the session's total stars, while GiveProgress
 * touches only the city's progress. Both go through GetStarsProgressItem, which creates and stores
 * an entry the first time a city is seen.
 */
using System;
using BB.Features.Communication;
using BB.Features.Models.Collections;

namespace BB.Features.Stars
{
    internal class StarsProgressUpdateProcessor : IStarsProgressEventDispatcher, IStarsProgressEventProducer
    {
        private readonly GameSession _gameSession;
   
        public StarsProgressUpdateProcessor(GameSession gameSession)
        {
            _gameSession = gameSession;
        }
      
        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action<int, long> StarsAdded = (a, b) => { };

        public event Action<int, int> ProgressAdded = (a, b) => { };

        public void GiveStars(int cityId, long amount)
        {
            var starsProgressItem = GetStarsProgressItem(cityId);

            starsProgressItem.StarsAmount += amount;
            _gameSession.GameInfo.TotalStars += amount;

            // Raised after both counters are updated, so handlers read the new totals.
            StarsAdded(cityId, amount);
        }

        public void GiveProgress(int cityId, int amount)
        {
            var starsProgressItem = GetStarsProgressItem(cityId);

            starsProgressItem.Progress += amount;

            ProgressAdded(cityId, amount);
        }

        private StarsProgressItem GetStarsProgressItem(int cityId)
        {
            var starsProgress = _gameSession.GameInfo.StarsProgress;

            if (!starsProgress.TryGetValue(cityId, out var starsProgressItem))
            {
                starsProgressItem = new StarsProgressItem();
                // The new item is stored so that later gains for the same city add to it.
                starsProgress[cityId] = starsProgressItem;
            }

            return starsProgressItem;
        }
    }
}

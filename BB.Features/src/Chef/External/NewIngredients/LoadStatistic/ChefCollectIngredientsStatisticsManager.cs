/*
 * Records how long each ingredient image takes to load during one session of the collect popup,
 * and reports the timings as events. InitSession clears the previous records and returns a handle
 * whose disposal ends the session; in between, WatchNew and MarkAsLoaded record the start and
 * finish for each ingredient id. Slow loads are reported as they finish. When the handle is
 * disposed, a summary is sent along with one failure event per unfinished ingredient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Infrastructure;
using BB.Utils;
using EventStream;
using Monosyne.Utils;

namespace BB.Features.Chef.External.NewIngredients.LoadStatistic
{
    /// <summary>
    /// Watches load of popup and send statistic if needed
    /// </summary>
    internal class ChefCollectIngredientsStatisticsManager : IChefCollectIngredientsPopupStatisticsManager,
        IChefCollectIngredientsPopupStatisticsWatcher
    {
        private readonly IChefCollectPopupLoadStatisticsDynamicConfig _config;
        private readonly IEventStream _eventStream;

        /// <summary>
        /// Keyed by ingredient id; entries stay after EndSession and are emptied only by the next
        /// InitSession.
        /// </summary>
        private readonly Dictionary<int, IngredientLoadStatistic> _statistics =
            new Dictionary<int, IngredientLoadStatistic>();

        public ChefCollectIngredientsStatisticsManager(IChefCollectPopupLoadStatisticsDynamicConfig config,
            IEventStream eventStream)
        {
            _config = config;
            _eventStream = eventStream;
        }

        public IDisposable InitSession()
        {
            _statistics.Clear();
            return new DisposableSource(EndSession);
        }

        public void WatchNew(int ingredientId)
        {
            // Overwrites any existing entry, so watching the same id again restarts its timer.
            _statistics[ingredientId] = new IngredientLoadStatistic(_config.IngredientLoadingThresholdMs);
        }

        public void MarkAsLoaded(int ingredientId)
        {
            // Ids not passed to WatchNew in this session are ignored.
            if (!_statistics.TryGetValue(ingredientId, out var statistic)) return;

            statistic.MarkAsLoaded();
            // Uses the same strict comparison as IsThresholdReached: with a 300 ms threshold, 300
            // ms sends nothing and 301 ms sends an event. Calling this again re-measures from the
            // watch start and can send a second event.
            if (statistic.LoadingTimeMs > _config.IngredientLoadingThresholdMs)
            {
                _eventStream.SendAsync(GeneratedEvents.CHEF_COLLECT_POPUP_INGREDIENT_IMAGE_LOADED(ingredientId,
                    statistic.LoadingTimeMs));
            }
        }

        private void EndSession()
        {
            // Example: three watched ingredients with a 300 ms threshold, one loaded in 450 ms,
            // one in 120 ms and one never loaded, give reached 1, skipped 1 and count 3. One
            // failure event follows for the third, carrying its time from watch start to session
            // end.
            var reachedThresholdCount = _statistics.Count(s => s.Value.IsLoaded && s.Value.IsThresholdReached);
            var skippedThresholdCount = _statistics.Count(s => s.Value.IsLoaded && !s.Value.IsThresholdReached);
            var ingredientsCount = _statistics.Count;

            _eventStream.SendAsync(GeneratedEvents.CHEF_COLLECT_POPUP_INGREDIENTS_LOAD_STATISTIC_SESSION_ENDED(
                reachedThresholdCount, skippedThresholdCount, ingredientsCount));

            _statistics.Where(s => !s.Value.IsLoaded)
                .ForEach(kvp =>
                {
                    _eventStream.SendAsync(GeneratedEvents.CHEF_COLLECT_POPUP_INGREDIENT_IMAGE_LOAD_FAILED(kvp.Key,
                        kvp.Value.LoadingTimeMs));
                });
        }
    }
}

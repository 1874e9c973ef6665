/*
 * Times one ingredient load from construction using Time.Now, with -1 meaning not yet loaded.
 * Until MarkAsLoaded is called, LoadingTimeMs reports the time elapsed so far, so
 * IsThresholdReached can turn true while the load is still running. Example: marked 450 ms in with
 * a threshold of 400 gives both flags true.
 */
using System;

namespace BB.Features.Chef.External.NewIngredients.LoadStatistic
{
    internal class IngredientLoadStatistic
    {
        private readonly int _loadingThreshold;
        private readonly DateTime _startWatchingTime;

        private long _loadingTimeMs = -1;

        public IngredientLoadStatistic(int loadingThreshold)
        {
            _loadingThreshold = loadingThreshold;
            _startWatchingTime = Time.Now;
        }

        public bool IsLoaded => _loadingTimeMs >= 0;
        public long LoadingTimeMs => IsLoaded ? _loadingTimeMs : TimeSinceStartWatchingMs;
        public bool IsThresholdReached => LoadingTimeMs > _loadingThreshold;

        private long TimeSinceStartWatchingMs => (long) (Time.Now - _startWatchingTime).TotalMilliseconds;

        public void MarkAsLoaded() => _loadingTimeMs = TimeSinceStartWatchingMs;
    }
}

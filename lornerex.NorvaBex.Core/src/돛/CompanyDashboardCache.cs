/*
 * Keeps a company summary (identity and name) for the dashboard and rebuilds it only after a
 * request. MarkDirtyAsync sets a pending flag, and RefreshAsync claims that flag, loads the
 * company over a new connection and swaps in the result with a UTC timestamp. GetIfNewerAsync
 * hands out the cached object only when it is newer than the caller's time. One semaphore guards
 * the flag and the cache, but it is released during the database load, so readers are never
 * blocked by it.
 */
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;
using d;

namespace 돛
{
    internal class CompanyDashboardCache
    {
        // The name the dashboard calls.
        public bool 덷() => IsRefreshing();

        // The dashboard monitor's names (NorvaBex.Receiver).
        public Task<DashBoardCompany?> GetSinceAsync(DateTime since) => GetIfNewerAsync(since);
        public Task ReloadAsync() => MarkDirtyAsync();
        public Task UpdateAsync(돝 context) => RefreshAsync(context);

        /// <summary>
        /// Counts refreshes in progress; it is a counter because a mark made during a load lets a
        /// second refresh overlap the first.
        /// </summary>
        private int _dirty;
        private bool _dirtyPending;
        private readonly SemaphoreSlim _sem = new SemaphoreSlim(1, 1);

        private DashBoardCompany _cache = new DashBoardCompany();
        private DateTime _cacheAt = DateTime.MinValue;

        public bool IsRefreshing() => _dirty > 0;

        public async Task<DashBoardCompany?> GetIfNewerAsync(DateTime since)
        {
            await _sem.WaitAsync();
            // Strict comparison: before any refresh the MinValue stamp exceeds no time, so callers
            // get null, and the shared instance is returned, not a copy.
            try { return _cacheAt > since ? _cache : null; }
            finally { _sem.Release(); }
        }

        public async Task MarkDirtyAsync()
        {
            await _sem.WaitAsync();
            try { _dirtyPending = true; }
            finally { _sem.Release(); }
        }

        public async Task RefreshAsync(돝 context)
        {
            await _sem.WaitAsync();
            try
            {
                // Returning here skips the later finally, so _dirty is decremented only for
                // refreshes that incremented it.
                if (!_dirtyPending) return;
                // Cleared before loading, so a mark arriving mid-load survives for the next
                // refresh.
                _dirtyPending = false;
                Interlocked.Increment(ref _dirty);
            }
            finally { _sem.Release(); }

            try
            {
                using var conn = await context.dbc.OpenConnectionAsync();
                var dc = await LoadAsync(context, conn);
                // On a missing company the old cache and timestamp stay in place.
                if (dc == null) { context.day?.WriteError(hb.돢덷(), hb.돏(), ConsoleColor.Red); return; }

                await _sem.WaitAsync();
                try
                {
                    _cache   = dc;
                    _cacheAt = DateTime.UtcNow;
                }
                finally { _sem.Release(); }
            }
            catch (Exception x) { context.day?.WriteError(hb.돢돎() + x.Message, hb.돏(), ConsoleColor.Red); }
            finally { Interlocked.Decrement(ref _dirty); }
        }

        private async Task<DashBoardCompany?> LoadAsync(돝 context, mmConnection connection)
        {
            var c = await context.dbc.CompanyLoad(connection, context.dbc.CompanyID);
            if (c == null) return null;
            return new DashBoardCompany { Identity = c.Identity, Name = c.Name };
        }
    }
}

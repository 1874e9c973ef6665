/*
 * Keeps the full log message list for the core and the dashboard and rebuilds it only after a
 * request. A mark sets a pending flag, RefreshAsync claims it and fetches all messages outside the
 * lock, then swaps list and UTC timestamp under the semaphore. Readers get a copy only when the
 * cache is newer than their time.
 */
using lornerex.NorvaBex.API.Interface;
using d;

namespace 돛
{
    internal class LogMessageCache
    {
        // The names the core and the dashboard call.
        public bool 덷() => IsRefreshing();

        public Task 돎() => MarkDirtyAsync();

        // The dashboard monitor's names (NorvaBex.Receiver).
        public Task<List<LogMessage>?> GetSinceAsync(DateTime since) => GetIfNewerAsync(since);
        public Task ReloadAsync() => MarkDirtyAsync();
        public Task UpdateAsync(돝 context) => RefreshAsync(context);

        private int _dirty;
        private bool _dirtyPending;
        private readonly SemaphoreSlim _sem = new SemaphoreSlim(1, 1);

        private List<LogMessage> _cache = new List<LogMessage>();
        private DateTime _cacheAt = DateTime.MinValue;

        public bool IsRefreshing() => _dirty > 0;

        public async Task<List<LogMessage>?> GetIfNewerAsync(DateTime since)
        {
            await _sem.WaitAsync();
            // ToList gives each caller its own list, so callers cannot change the cached one; null
            // means nothing newer than since, including before the first refresh.
            try { return _cacheAt > since ? _cache.ToList() : null; }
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
                if (!_dirtyPending) return;
                // Clearing the flag before the fetch keeps any mark made during it for the next
                // call.
                _dirtyPending = false;
                Interlocked.Increment(ref _dirty);
            }
            finally { _sem.Release(); }

            try
            {
                var messages = context.덷().GetAll(true);

                await _sem.WaitAsync();
                try
                {
                    _cache   = messages;
                    _cacheAt = DateTime.UtcNow;
                }
                finally { _sem.Release(); }
            }
            catch (Exception x)
            {
                // A failed fetch is logged and leaves the previous list and timestamp unchanged.
                context.day?.WriteError(hb.돢돛() + x.Message, hb.돏(), ConsoleColor.Red);
            }
            finally { Interlocked.Decrement(ref _dirty); }
        }
    }
}

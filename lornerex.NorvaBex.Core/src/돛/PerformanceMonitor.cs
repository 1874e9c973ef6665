namespace 돛;

/// <summary>
/// Caches the report results and guards them against concurrent access while they are reloaded.
/// </summary>
class PerformanceMonitor {
    // The names the core and the dashboard call.
    public bool 덷() => IsUpdating();

    public Task 돎() => RequestUpdateAsync();

    // The dashboard monitor's names (NorvaBex.Receiver).
    public Task<List<lornerex.NorvaBex.API.Interface.ReportResult>?> GetSinceAsync(DateTime since) => GetReportsAsync(since);
    public Task ReloadAsync() => RequestUpdateAsync();

    private readonly SemaphoreSlim _lock = new(1, 1);
    private List<lornerex.NorvaBex.API.Interface.ReportResult> _reports = [];
    private DateTime _reportsUtc = DateTime.MinValue;
    private int _updatesRunning = 0;
    private bool _updateRequested;

    public bool IsUpdating() => _updatesRunning > 0;

    /// <summary>
    /// Returns a copy of the cached reports if they were refreshed after the given time, otherwise null.
    /// </summary>
    public async Task<List<lornerex.NorvaBex.API.Interface.ReportResult>?> GetReportsAsync(DateTime UTC)
    {
        await _lock.WaitAsync();
        try {
            // Strictly newer only: a caller passing the last refresh time gets null until another
            // refresh completes.
            if (_reportsUtc > UTC) {
                // A copy is returned so callers can iterate while a later reload replaces the
                // list.
                return _reports.ToList();
            } else
                return null;
        }
        finally {
            _lock.Release();
        }
    }

    /// <summary>
    /// Sets the update requested flag.
    /// </summary>
    public async Task RequestUpdateAsync()
    {
        await _lock.WaitAsync();
        try {
            _updateRequested = true;
        }
        finally {
            _lock.Release();
        }
    }

    /// <summary>
    /// Reloads the reports if an update was requested.
    /// </summary>
    public async Task UpdateAsync(돝 Database)
    {
        bool flag;
        await _lock.WaitAsync();
        try {
            // The flag is read and cleared under one lock, so of two concurrent callers only one
            // reloads per request.
            flag = _updateRequested;
            if (flag)
                _updateRequested = false;
        }
        finally {
            _lock.Release();
        }
        if (!flag)
            return;

        // The counter is raised before the reload and lowered in the finally, so IsUpdating stays
        // true exactly while a reload is in progress, even when it throws.
        Interlocked.Increment(ref _updatesRunning);
        try {
            try {
                // The reload runs outside the lock so readers are not blocked while the reports
                // are fetched; only the swap below takes it.
                var reports = await Database.dbg.GetReportResults(Database.dbc.CompanyID, d.hb.돔뎬());
                await _lock.WaitAsync();
                try {
                    _reports = reports;
                    _reportsUtc = DateTime.UtcNow;
                }
                finally {
                    _lock.Release();
                }
            }
            catch (Exception ex) {
                // A failed reload keeps the previous reports and their timestamp, so readers keep
                // getting the older data.
                Database.day?.WriteError(d.hb.돢뎡() + ex.Message, d.hb.돏(), ConsoleColor.Red);
            }
        }
        finally {
            Interlocked.Decrement(ref _updatesRunning);
        }
    }
}

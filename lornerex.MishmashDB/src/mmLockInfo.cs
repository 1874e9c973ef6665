/*
 * Describes a named lock's state, and represents a held lock that keeps itself alive. Once
 * Initialize has supplied a database and a dedicated connection, a timer renews the lock every 30
 * seconds for another five minutes through that connection. DisposeAsync stops the timer, releases
 * the lock and closes the connection.
 */
namespace lornerex.MishmashDB
{
    /// <summary>
    /// Informace o zámku
    /// </summary>
    public class mmLockInfo
    {
        public bool IsLocked { get; set; } = false;
        public string LockName { get; set; } = "";
        public string LockHash { get; set; } = "";
        public string LockedBy { get; set; } = "";
        public string ProcessId { get; set; } = "";
        public string MachineName { get; set; } = "";
        public DateTime? LockedAt { get; set; }
        public DateTime? ExpiresAt { get; set; }
        /// <summary>
        /// False when no expiry is known. The comparison is against UTC time, so ExpiresAt must
        /// hold a UTC value.
        /// </summary>
        public bool IsExpired => ExpiresAt.HasValue && ExpiresAt.Value < DateTime.UtcNow;
    }

    /// <summary>
    /// Reprezentuje aktivní zámek
    /// </summary>
    public class mmLock : IAsyncDisposable
    {
        public string LockName { get; set; } = "";
        public string LockHash { get; set; } = "";
        public string LockId { get; set; } = "";
        public DateTime AcquiredAt { get; set; }
        public DateTime ExpiresAt { get; set; }

        /// <summary>
        /// Dedicated connection pro lock (bez AsyncLocal race conditions)
        /// </summary>
        private mmDB? _database;
        private mmConnection? _dedicatedConnection;
        private Timer? _renewTimer;
        private bool _disposed = false;

        internal void Initialize(mmDB database, mmConnection dedicatedConnection)
        {
            _database = database;
            _dedicatedConnection = dedicatedConnection;

            // Start automatic lock renewal
            var renewInterval = TimeSpan.FromSeconds(30);
            // The first renewal runs 30 seconds after Initialize and then every 30 seconds, well
            // inside the five-minute lease. A failed renewal is swallowed and leaves ExpiresAt
            // unchanged.
            _renewTimer = new Timer(async _ =>
            {
                if (!_disposed)
                {
                    try
                    {
                        // Use DEDICATED connection for renewal (no AsyncLocal race conditions)
                        var renewed = await _database.RenewLockCoreAsync(_dedicatedConnection, LockName, LockId, TimeSpan.FromMinutes(5));
                        if (renewed)
                        {
                            ExpiresAt = DateTime.UtcNow.AddMinutes(5); // Update local cache
                        }
                    }
                    catch
                    {
                        // Renewal failed, lock might expire
                    }
                }
            }, null, renewInterval, renewInterval);
        }

        public async ValueTask DisposeAsync()
        {
            if (_disposed)
                return;

            // The flag is set before anything else, so a second call returns at once and later
            // timer ticks skip renewal.
            _disposed = true;
            _renewTimer?.Dispose();

            try
            {
                if (_database != null && _dedicatedConnection != null)
                {
                    // Use DEDICATED connection for release (no AsyncLocal race conditions)
                    await _database.ReleaseLockCoreAsync(_dedicatedConnection, LockName, LockId);
                }
            }
            finally
            {
                // Always dispose dedicated connection
                if (_dedicatedConnection != null)
                {
                    // The finally block disposes the connection even when releasing throws, and
                    // that exception still propagates afterwards. If Initialize was never called,
                    // nothing is released.
                    await _dedicatedConnection.DisposeAsync();
                }
            }

        }
    }
}

using lornerex.NorvaBex.API.Interface;
using ShellCore;

namespace lornerex.NorvaBex.App.Shared
{
    /// <summary>One entry of a driver's card log: an activity from its start, and the data source it comes from.</summary>
    internal sealed record LogEntry(DateTime Time, DriverActivity Activity, DriverDataSource Source);

    /// <summary>
    /// A driver with its data (cards, vehicle units, manual entries), loaded once for the documents view
    /// (DriverDocumentsView) and loaded again after <see cref="Invalidate"/>.
    /// </summary>
    internal sealed class DriverDataStore
    {
        private readonly string driverIdentity;

        public DriverDataStore(string driverIdentity) => this.driverIdentity = driverIdentity;

        /// <summary>The driver with its data; null until loaded.</summary>
        public Driver? Driver { get; private set; }

        public async Task Load()
        {
            if (Driver != null || AppState.Api == null) return;
            var response = await AppState.Api.DriverLoad(new API_DriverLoad_Request { Token = AppState.AccessToken, DriverIdentity = driverIdentity, Data = true });
            Driver = response.Driver;
        }

        /// <summary>The data is loaded again on the next <see cref="Load"/>.</summary>
        public void Invalidate() => Driver = null;

        /// <summary>The activities of every source, by time.</summary>
        public List<LogEntry> GetLog()
            => (Driver?.DriverData?.Sources ?? [])
                .SelectMany(s => s.ActivitiesInternal.Dictionary.Select(a => new LogEntry((DateTime)a.Key, a.Value, s)))
                .OrderBy(e => e.Time)
                .ToList();
    }
}

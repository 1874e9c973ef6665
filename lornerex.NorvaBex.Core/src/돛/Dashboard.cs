using lornerex.NorvaBex.API.Interface;

namespace 돛;

/// <summary>
/// Provides dashboard status snapshots.
/// </summary>
class Dashboard
{
    /// <summary>
    /// Builds a <see cref="DashboardStatus"/> snapshot from the pending work counts
    /// and the running state of the update workers.
    /// </summary>
    public async Task<lornerex.NorvaBex.API.Interface.DashboardStatus> GetStatusAsync(DashboardWorker Database)
    {
        var dashboard = new DashboardStatus {
            UtcUpToDate = DateTime.UtcNow,
            PreparingFiles = Database.ecz.dbe.돛(),
            FilesToLoad = await Database.ecz.dbe.돎(),
            DriversToEvaluate = await Database.ecz.dbf.돛(),
            ReportsToBuild = Database.ecz.dbg.QueueCount(),
            UpdateInProgress = Database.덷().덷() || Database.돎().덷() || Database.돛().덷() || Database.돇().덷() || Database.돖().덷()
        };
        return dashboard;
    }

    /// <summary>
    /// The same snapshot for the dashboard monitor, as the monitor asks for it: the only monitor is
    /// the core's dashboard worker DashboardWorker (its context the core, its collectors the dashboard caches).
    /// </summary>
    public Task<DashboardStatus> GetStatusAsync(NorvaBex.Receiver.DashBoardMonitor monitor) => GetStatusAsync((DashboardWorker)monitor);
}

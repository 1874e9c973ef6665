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
    public async Task<lornerex.NorvaBex.API.Interface.DashboardStatus> GetStatusAsync(뎆 Database)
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
    /// The same snapshot for the dashboard monitor (its context is the core, its collectors the
    /// dashboard caches), as the monitor asks for it.
    /// </summary>
    public async Task<DashboardStatus> GetStatusAsync(NorvaBex.Receiver.DashBoardMonitor monitor)
    {
        return new DashboardStatus {
            UtcUpToDate = DateTime.UtcNow,
            PreparingFiles = monitor.context.dbe.돛(),
            FilesToLoad = await monitor.context.dbe.돎(),
            DriversToEvaluate = await monitor.context.dbf.돛(),
            ReportsToBuild = monitor.context.dbg.QueueCount(),
            UpdateInProgress = monitor.Drivers.덷() || monitor.Vehicles.덷() || monitor.Company.덷() || monitor.Reports.덷() || monitor.Messages.덷()
        };
    }
}

using System;
using System.Threading.Tasks;
using lornerex.App;
using lornerex.NorvaBex.API.Interface;

namespace 돛
{
    /// <summary>
    /// The dashboard worker of the core 돝 under the names the core calls: it is the dashboard
    /// monitor NorvaBex.Receiver.DashBoardMonitor (its context is this core, its collectors are the
    /// dashboard caches), which refreshes the marked entries once a second and all of them every ten
    /// minutes, and builds the dashboard from what changed since a given time.
    /// </summary>
    internal class DashboardWorker : NorvaBex.Receiver.DashBoardMonitor
    {
        public DashboardWorker(돝 context, bbAppProgress_ths progress = null) : base(context, progress)
        {
        }

        internal 돝 ecz => context;

        internal DashboardDriverCache 덷() => Drivers;

        internal DashboardVehicleCache 돎() => Vehicles;

        internal CompanyDashboardCache 돛() => Company;

        internal PerformanceMonitor 돇() => Reports;

        internal LogMessageCache 돖() => Messages;

        /// <summary>The vehicle cache, as the core's _Agent_Vehicles.Current() reaches it.</summary>
        internal DashboardVehicleCache Current() => Vehicles;

        /// <summary>The dashboard: the current status, and each part only when it changed after the given UTC time.</summary>
        internal Task<DashBoard> 덷(DateTime since) => CollectAsync(since);
    }
}

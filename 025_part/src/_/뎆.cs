using System;
using System.Threading.Tasks;
using lornerex.App;
using lornerex.NorvaBex.API.Interface;

namespace 돛
{
    /// <summary>
    /// The dashboard worker of the core 돝: holds the dashboard caches (drivers, vehicles, company,
    /// report results, log messages), refreshes the marked entries once a second and all of them
    /// every ten minutes, and builds the dashboard from what changed since a given time.
    /// </summary>
    internal class 뎆 : bbBackgroundTask_ths
    {
        internal readonly 돝 ecz;

        private readonly DashboardDriverCache drivers = new();
        private readonly DashboardVehicleCache vehicles = new();
        private readonly CompanyDashboardCache company = new();
        private readonly PerformanceMonitor reports = new();
        private readonly LogMessageCache messages = new();
        private readonly Dashboard dashboard = new();

        public 뎆(돝 context, bbAppProgress_ths progress = null) : base(nameof(뎆), progress)
        {
            ecz = context;
        }

        internal DashboardDriverCache 덷() => drivers;

        internal DashboardVehicleCache 돎() => vehicles;

        internal CompanyDashboardCache 돛() => company;

        internal PerformanceMonitor 돇() => reports;

        internal LogMessageCache 돖() => messages;

        /// <summary>The vehicle cache, as the core's _Agent_Vehicles.Current() reaches it.</summary>
        internal DashboardVehicleCache Current() => vehicles;

        /// <summary>
        /// The dashboard: the current status, and each part only when it changed after the given
        /// UTC time (null otherwise).
        /// </summary>
        internal async Task<DashBoard> 덷(DateTime since)
        {
            return new DashBoard
            {
                Status = await dashboard.GetStatusAsync(this),
                Company = await company.GetIfNewerAsync(since),
                Drivers = await drivers.GetDriversIfChangedAsync(since),
                Vehicles = await vehicles.GetChangedSinceAsync(since),
                RecentReports = await reports.GetReportsAsync(since),
                Messages = await messages.GetIfNewerAsync(since)
            };
        }

        private async Task ReloadAll()
        {
            await company.MarkDirtyAsync();
            await messages.MarkDirtyAsync();
            await drivers.RequestReloadAsync();
            await vehicles.RequestRefreshAsync();
            await reports.RequestUpdateAsync();
        }

        protected override async Task Work()
        {
            await ReloadAll();
            DateTime nextReload = DateTime.UtcNow.AddMinutes(10);
            while (!IsCanceled)
            {
                try
                {
                    if (DateTime.UtcNow >= nextReload)
                    {
                        await ReloadAll();
                        nextReload = DateTime.UtcNow.AddMinutes(10);
                    }

                    await company.RefreshAsync(ecz);
                    await messages.RefreshAsync(ecz);
                    await drivers.RefreshAsync(ecz);
                    await vehicles.RefreshAsync(ecz);
                    await reports.UpdateAsync(ecz);
                }
                catch (Exception ex)
                {
                    Progress.WriteError(ex.Message, d.hb.돏(), ConsoleColor.Red);
                }

                await Task.Delay(1000);
            }
        }
    }
}

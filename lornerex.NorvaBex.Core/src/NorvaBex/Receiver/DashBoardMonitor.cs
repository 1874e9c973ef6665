/*
 * Runs a background task that keeps five collectors current and builds dashboard snapshots from
 * them. Work reloads every collector fully at startup and every ten minutes. Between reloads it
 * calls each collector's UpdateAsync about once a second until canceled. CollectAsync reads the
 * server status, the license counts and each collector's items changed since a given time into one
 * DashBoard. The license is included only when it differs from the one last sent, which is tracked
 * in lastLicense across calls.
 */
using lornerex.App;
using lornerex.NorvaBex.API.Interface;

namespace NorvaBex.Receiver;

// =============================================================================
// 대시보드 항목을 주기적으로 갱신하는 데이터 수집기
// =============================================================================
internal class DashBoardMonitor : lornerex.App.bbBackgroundTask_ths
{
    /// <summary>
    /// Supplies the license limits and the account's CompanyID, and is passed to every collector's
    /// UpdateAsync.
    /// </summary>
    internal readonly ReceiverContext context;

    // 데이터 수집기 인스턴스
    public DriverCollector Drivers { get; private set; } = new DriverCollector();
    public VehicleCollector Vehicles { get; private set; } = new VehicleCollector();
    public CompanyCollector Company { get; private set; } = new CompanyCollector();
    public ReportCollector Reports { get; private set; } = new ReportCollector();
    public MessageCollector Messages { get; private set; } = new MessageCollector();

    private readonly StatusCollector statusCollector = new StatusCollector();

    // 이전 라이선스 정보 (변경 비교용)
    private DashBoardLicense? lastLicense;

    /// <summary>
    /// The task name comes from the string table, and the optional progress sink is handed to the
    /// base task.
    /// </summary>
    public DashBoardMonitor(ReceiverContext context, bbAppProgress_ths? progress = null) : base(StringTable.Default.TaskName(), progress) => this.context = context;

    // ─────────────────────────────────────────────────────────────────────────
    // 전체 항목을 수집하여 DashBoard 개체로 반환
    // ─────────────────────────────────────────────────────────────────────────
    public async Task<DashBoard> CollectAsync(DateTime since)
    {
        var dashBoard = new DashBoard();

        // 1) DB 서버 상태
        dashBoard.Status = await statusCollector.GetStatusAsync(this);

        // 2) 라이선스 허가/소유 수
        {
            var license = new DashBoardLicense();
            license.MaxDrivers = context.License.MaxDrivers();
            license.DriversInDb = await Drivers.CountAsync();
            license.MaxVehicles = context.License.MaxVehicles();
            license.VehiclesInDb = await Vehicles.CountAsync();

            // 이전 값과 다를 때만 라이선스 정보를 전달
            var current = license;
            // The first call always sends the license because lastLicense is null. For example, if
            // DriversInDb goes from 12 to 13, the new license is sent; if nothing changed,
            // dashBoard.License is left unassigned.
            if (lastLicense == null || current.MaxDrivers != lastLicense.MaxDrivers || current.DriversInDb != lastLicense.DriversInDb ||
               current.MaxVehicles != lastLicense.MaxVehicles || current.VehiclesInDb != lastLicense.VehiclesInDb)
            {
                dashBoard.License = current;

                // Later calls compare against the license that was last sent, not against every
                // one computed.
                lastLicense = current; // 변경된 라이선스 정보 저장
            }

        }

        // 3) 내 사업장
        dashBoard.Company = await Company.GetSinceAsync(since);

        // 4) 최근 업데이트 기사
        dashBoard.Drivers = await Drivers.GetSinceAsync(since);

        // 5) 최근 업데이트 차량
        dashBoard.Vehicles = await Vehicles.GetSinceAsync(since);

        // 6) 최근 Report
        dashBoard.RecentReports = await Reports.GetSinceAsync(since);

        // 7) 채널별 메세지
        dashBoard.Messages = await Messages.GetSinceAsync(since);

        return dashBoard;
    }

    // ─────────────────────────────────────────────────────────────────────────
    protected override async Task Work()
    {
        Progress.WriteMessage(StringTable.Default.StartedMessage() + context.Account.CompanyID, ConsoleColor.White);

        // 시작 시 1회 전체 갱신
        await Company.ReloadAsync();
        // These startup reloads sit outside the try block, so an exception here ends Work before
        // the loop starts and skips the stopped message.
        await Messages.ReloadAsync();
        await Drivers.ReloadAsync();
        await Vehicles.ReloadAsync();
        await Reports.ReloadAsync();

        // The first periodic reload runs ten minutes after the startup reloads finish.
        var nextReload = DateTime.UtcNow.AddMinutes(10);

        // Cancellation is checked only between passes, so a pass that has started always finishes.
        while (!IsCanceled)
        {
            // 1초마다 검증
            try
            {
                // 10분마다 갱신
                if (DateTime.UtcNow >= nextReload)
                {
                    await Company.ReloadAsync();
                    await Messages.ReloadAsync();
                    await Drivers.ReloadAsync();
                    await Vehicles.ReloadAsync();
                    await Reports.ReloadAsync();

                    nextReload = DateTime.UtcNow.AddMinutes(10);
                }

                await Company.UpdateAsync(context);
                await Messages.UpdateAsync(context);
                await Drivers.UpdateAsync(context);
                await Vehicles.UpdateAsync(context);
                await Reports.UpdateAsync(context);
            }
            catch (Exception ex)
            {
                // The error is logged and the loop goes on. Collectors after the one that threw
                // are skipped for this pass only.
                Progress.WriteError(StringTable.Default.ErrorPrefix() + ex.Message, StringTable.Default.ErrorSource(), ConsoleColor.Red);
            }

            // The delay comes after the work, so each cycle takes one second plus the time spent
            // updating.
            await Task.Delay(1000);
        }

        Progress.WriteMessage(StringTable.Default.StoppedMessage() + context.Account.CompanyID, ConsoleColor.White);
    }
}

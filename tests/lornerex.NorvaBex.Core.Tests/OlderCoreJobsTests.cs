using lornerex.MishmashDB;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

/// <summary>
/// Jobs of the core (API_WELMERIO_CORE) that run through the old core's older-generation code
/// (bbApp.cs): a message's handling is counted in the driver's overview (the core files the
/// evaluation in its evaluation table and gives the messages their stored handlings), a
/// vehicle loaded with its evaluation gets the open undocumented period since its last download,
/// and a vehicle's downloads are listed.
/// </summary>
public class OlderCoreJobsTests : CoreFolderTest
{
    /// <summary>A core logged in to a new company, and the company's database to fill it.</summary>
    private async Task<(API_WELMERIO_CORE core, API_DATABASE db)> LoginAsync()
    {
        var core = new API_WELMERIO_CORE();
        var db = await core.OpenCompanyDatabaseAsync(folder, "ACME", "anna", "secret", true, false, null, null);
        await core.Login(new API_Login_Request { CompanyID = "ACME", User = "anna", Password = "secret" });
        return (core, db);
    }

    private static Message Error(string identity, DateTime begin) => new() { Identity = identity, Type = MessageType.Error, TimeBegin = begin, TimeEnd = begin.AddHours(5) };

    [Fact]
    public async Task MessageHandlingIsCountedInTheDriversOverview()
    {
        var (core, db) = await LoginAsync();
        using (var con = await db.OpenConnectionAsync())
        {
            await con.BeginTransactionAsync();
            foreach (var id in new[] { "D1", "D2" })
            {
                await db.DriverSaveAsync(con, new Driver { Identity = id }, mmSaveOptions.Upsert);
                await db.DriverSaveEvaluationComplete(con, id, new DriverEvaluation
                {
                    Time = new DateTime(2024, 3, 1, 0, 0, 0, DateTimeKind.Utc),
                    State = DriverEvaluationState.UpToDate,
                    RegulationEvaluations = { new DriverRegulationEvaluation { Identity = "561", Messages = { Error("M1", new DateTime(2024, 2, 1)) } } }
                });
            }
            await con.CommitAsync();
        }

        // Both drivers' evaluations are filed in the core's one evaluation table.
        await core.MessageSetState(new API_MessageSetState_Request { DriverIdentity = "D1", MessageIdentities = { "M1" }, State = MessageState.Solved });
        await core.MessageSetState(new API_MessageSetState_Request { DriverIdentity = "D2", MessageIdentities = { "M1" }, State = MessageState.InProgress });

        using (var con = await db.OpenConnectionAsync())
        {
            var d1 = await db.DriverLoadEvaluationOverview(con, "D1");
            var d2 = await db.DriverLoadEvaluationOverview(con, "D2");
            Assert.Equal((0, 0, 1), (d1.ErrorsActive, d1.ErrorsInprogress, d1.ErrorsSolved));
            Assert.Equal((0, 1, 0), (d2.ErrorsActive, d2.ErrorsInprogress, d2.ErrorsSolved));
        }
    }

    [Fact]
    public async Task VehicleLoadedWithEvaluationGetsTheOpenUndocumentedPeriod()
    {
        var (core, db) = await LoginAsync();
        var download = DateTime.UtcNow.AddDays(-10);
        using (var con = await db.OpenConnectionAsync())
        {
            await con.BeginTransactionAsync();
            await db.VehicleSave(con, new Vehicle { Identity = "V1" }, mmSaveOptions.Upsert);
            var evaluation = new VehicleEvaluation { Time = DateTime.UtcNow.AddDays(-1), Messages = { Error("M1", DateTime.UtcNow.AddDays(-20)) } };
            evaluation.Overview.LastVehicleDownload = download;
            await db.VehicleSaveEvaluationComplete(con, "V1", evaluation);
            await con.CommitAsync();
        }

        var vehicle = (await core.VehicleLoad(new API_VehicleLoad_Request { VehicleIdentity = "V1", Evaluation = true })).Vehicle;

        var period = Assert.Single(vehicle.Evaluation.Messages, m => m.Class == MessageClass.Undocumented);
        Assert.Equal(download, period.TimeBegin, TimeSpan.FromSeconds(1));
        Assert.True(period.IsDynamic);
        Assert.Equal(2, vehicle.Evaluation.Overview.ErrorsActive);
    }

    /// <summary>
    /// The evaluation reports a gap between two downloads up to its 90-day edge; the vehicle was
    /// downloaded 10 days ago, after the edge: the open undocumented period starts at that
    /// download, and the reported gap keeps its end.
    /// </summary>
    [Fact]
    public async Task GapEndingAtTheEdgeBeforeALaterDownload_StaysClosed()
    {
        var (core, db) = await LoginAsync();
        var download = DateTime.UtcNow.AddDays(-10);
        var time = DateTime.UtcNow.AddDays(-1);
        var gap = 돛.돝.CreateMissingDownloadMessage(time.AddDays(-200), time.AddDays(-90));
        using (var con = await db.OpenConnectionAsync())
        {
            await con.BeginTransactionAsync();
            await db.VehicleSave(con, new Vehicle { Identity = "V1" }, mmSaveOptions.Upsert);
            var evaluation = new VehicleEvaluation { Time = time, Messages = { gap } };
            evaluation.Overview.LastVehicleDownload = download;
            await db.VehicleSaveEvaluationComplete(con, "V1", evaluation);
            await con.CommitAsync();
        }

        var vehicle = (await core.VehicleLoad(new API_VehicleLoad_Request { VehicleIdentity = "V1", Evaluation = true })).Vehicle;

        var periods = vehicle.Evaluation.Messages.Where(m => m.Class == MessageClass.Undocumented).OrderBy(m => m.TimeBegin).ToList();
        Assert.Equal(2, periods.Count);
        Assert.Equal(time.AddDays(-90), periods[0].TimeEnd, TimeSpan.FromSeconds(1));
        Assert.Equal(download, periods[1].TimeBegin, TimeSpan.FromSeconds(1));
        Assert.True(periods[1].IsDynamic);
    }

    private class DataSource : API_DATABASE.IDataSource
    {
        public Message Changed;
        public Task<bool> HoldsVehicleData(string licensePlate) => Task.FromResult(false);
        public Task MessageHandlingChanged(Message message) { Changed = message; return Task.CompletedTask; }
    }

    /// <summary>A state request without an identity makes a handling for its listed message, which is read back and handed to the data source.</summary>
    [Fact]
    public async Task NewMessageHandling_IsForwardedToTheDataSource()
    {
        var (core, db) = await LoginAsync();
        using (var con = await db.OpenConnectionAsync())
        {
            await con.BeginTransactionAsync();
            await db.VehicleSave(con, new Vehicle { Identity = "V1" }, mmSaveOptions.Upsert);
            await db.VehicleSaveEvaluationComplete(con, "V1", new VehicleEvaluation { Messages = { Error("M1", new DateTime(2024, 2, 1)) } });
            await con.CommitAsync();
        }
        var company = (돛.돝)typeof(API_WELMERIO_CORE).GetField("company", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.GetValue(core)!;
        var source = new DataSource();
        company.dbc.DataSources["S"] = source;

        await company.덷(new API_VehicleMessageSetState_Request { LicensePlate = "V1", UID_Array = { "M1" }, HandlingState = MessageState.Solved });

        Assert.Equal(("M1", MessageState.Solved), (source.Changed?.Identity, source.Changed?.REF_Context?.State));
    }

    [Fact]
    public async Task VehicleFileLoadData_OfAVehicleNotStored_GivesNoDownload()
    {
        var (core, _) = await LoginAsync();

        var response = await core.VehicleFileLoadData(new API_VehicleFileLoadData_Request { VehicleIdentity = "V9", FileHash = "H1" });

        Assert.Null(response.Download);
    }

    [Fact]
    public async Task DriverCardEvaluationLoad_ReadsTheEvaluationBesideTheDriverDetails()
    {
        var (_, db) = await LoginAsync();
        using var con = await db.OpenConnectionAsync();
        await db.ObjectStore.SaveAsync(con, db.CompanyPath + "/D1", new DriverData { Identity = "About" });
        await db.ObjectStore.SaveAsync(con, db.CompanyPath + "/D1", new DriverEvaluation { Time = new DateTime(2024, 3, 1) });

        var evaluation = await db.DriverCard_Evaluation_LoadName(con, "D1");

        Assert.Equal(new DateTime(2024, 3, 1), evaluation?.Time);
    }

    /// <summary>
    /// A vehicle's downloads: one the download service describes as uploaded (end time set), one
    /// imported from a file (no upload times); both are listed.
    /// </summary>
    [Fact]
    public async Task VehicleDownloadsLoad_ListsUploadedAndImportedDownloads()
    {
        var (core, db) = await LoginAsync();
        var uploaded = new DateTime(2024, 3, 1, 10, 0, 0);
        using (var con = await db.OpenConnectionAsync())
        {
            await con.BeginTransactionAsync();
            await db.VehicleSave(con, new Vehicle
            {
                Identity = "V1",
                Downloads =
                {
                    new Vehicle_Download { FileHash = "H1", FileName = "uploaded.ddd", Data = new byte[] { 1 }, FileUploadStartTime = uploaded.AddMinutes(-5), FileUploadEndTime = uploaded, UploadAvailableTime = uploaded },
                    new Vehicle_Download { FileHash = "H2", FileName = "imported.ddd", Data = new byte[] { 2 } },
                }
            }, mmSaveOptions.Upsert);
            await con.CommitAsync();
        }

        var downloads = (await core.VehicleDownloadsLoad(new API_VehicleDownloadsLoad_Request { VehicleIdentity = "V1" })).Downloads;

        Assert.Equal(new[] { "imported.ddd", "uploaded.ddd" }, downloads.Select(download => download.FileName).Order());
    }
}

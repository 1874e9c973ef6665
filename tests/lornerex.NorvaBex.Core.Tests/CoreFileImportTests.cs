/*
 * Drives the core through its API as the program does: a login, then FileSave and FileSaveFinalize
 * with a built card or vehicle-unit download. It then polls DriverLoad, VehicleLoad or
 * DashBoardLoad every 100 ms until background work has stored and evaluated the data or a try
 * limit runs out. Each test compares what the core returns (activities, evaluation, places,
 * events, file lists, reports, holidays) with what the built file holds. Several tests start a
 * second core on the same folder to show that the stored data outlasts a restart.
 */
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Core.Reports;
using lornerex.NorvaBex.Reports;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

/// <summary>
/// A driver-card file saved through the core as the program saves it (FileSave, then
/// FileSaveFinalize): the import worker analyses it with the evaluator 뎨, stores it with the
/// driver and its activities, and the evaluation worker evaluates the driver against the
/// regulations.
/// </summary>
public class CoreFileImportTests : CoreFolderTest
{
    /// <summary>The card file saved through the core, and the driver once its evaluation is up to date (else as last loaded).</summary>
    private async Task<Driver> ImportAsync(byte[] data, string identity)
    {
        // Logs in with the base class's LoginAsync and hands the new core to the static overload
        // below; tests that need the core afterwards call that overload directly.
        var (core, token) = await LoginAsync();
        return await ImportAsync(core, token, data, identity);
    }

    [Fact]
    public async Task SavedDriverCardFile_BecomesTheDriversActivitiesAndEvaluation()
    {
        var data = CardFiles.DriverCardFile(false);
        // The identity comes from parsing the same bytes, so the poll asks for exactly the driver
        // the import creates.
        string identity = ((돇.DriverCard)돎.TachographCard.덷(data)).뎜().Identity;
        var day = new DateTime(2026, 3, 2, 0, 0, 0, DateTimeKind.Utc);

        Driver driver = await ImportAsync(data, identity);

        // The null-conditional chain turns a timed-out poll, where the driver is null, into a
        // failed assertion rather than a NullReferenceException.
        Assert.Equal(DriverEvaluationState.UpToDate, driver?.Evaluation?.State);
        Assert.Equal("Mustermann", driver.PersonalInformation.FullName.Surname);
        var source = Assert.Single(driver.DriverData.Sources);
        // The changes in CardFiles at midnight, 07:00 and 11:30 carry activity 0, 3 and 0, which
        // arrive as Break, Driving and Break.
        Assert.Equal(new[] { (day, DriverActivityType.Break), (day.AddHours(7), DriverActivityType.Driving), (day.AddHours(11.5), DriverActivityType.Break) },
            source.ActivitiesInternal.GetSortedActivities().Select(a => ((DateTime)a.Time, a.Activity.Type)).ToArray());
        var regulation = Assert.Single(driver.Evaluation.RegulationEvaluations);
        Assert.Equal(DriverActivityType.Driving, regulation.ActivitiesInternal.Dictionary[day.AddHours(7)].Type);
        // A weekly rest must begin exactly at the 11:30 break.
        Assert.Contains(regulation.WeeklyRestsInternal.Items, r => r.IsWeekRest && (DateTime)r.TimeBegin == day.AddHours(11.5));
        // The overview holds the card's last download and expiry.
        Assert.Equal((day.AddDays(1), day.AddYears(4)), (driver.Evaluation.Overview.LastCardDownload, driver.Evaluation.Overview.CardExpiry));
        // The evaluator's undocumented periods are stored with the evaluation: the gap before the card's day is one.
        Assert.Contains(driver.Evaluation.UndocumentedPeriodsInternal.Items, p => (DateTime)p.TimeEnd == day);
    }

    [Fact]
    public async Task ImportedDriver_IsListedWithTheCardsLastDownloadAndExpiry()
    {
        var data = CardFiles.DriverCardFile(false);
        string identity = ((돇.DriverCard)돎.TachographCard.덷(data)).뎜().Identity;
        var day = new DateTime(2026, 3, 2, 0, 0, 0, DateTimeKind.Utc);
        var (core, token) = await LoginAsync();
        await core.FileSave(new API_FileSave_Request { Token = token, Data = new FileData("driver.ddd", data) });
        await core.FileSaveFinalize(new API_FileSaveFinalize_Request { Token = token });

        // The drivers list of the dashboard takes each driver's overview from the stored evaluation.
        DashBoardDriver listed = null;
        // The loop makes at most 450 polls of 100 ms, about 45 seconds, and ends once the listed
        // driver's last card download is day + 1.
        for (int i = 0; i < 450 && listed?.EvaluationOverview?.LastCardDownload != day.AddDays(1); i++)
        {
            await Task.Delay(100);
            var dashboard = (await core.DashBoardLoad(new API_DashBoardLoad_Request { Token = token, UtcSince = DateTime.MinValue })).Dashboard;
            // The ?? listed keeps the driver seen last when a poll does not list it.
            listed = dashboard.Drivers?.FirstOrDefault(d => d.Identity == identity) ?? listed;
        }

        // On timeout the null-conditional values are null and fail to match.
        Assert.Equal((day.AddDays(1), day.AddYears(4)), (listed?.EvaluationOverview?.LastCardDownload, listed?.EvaluationOverview?.CardExpiry));
    }

    [Fact]
    public async Task CardsPlacesConditionsEventsAndVehiclesUsed_AreKeptAfterANewStart()
    {
        // With records: true, one record is written in each cyclic file, so each source collection
        // below holds exactly one entry.
        var data = CardFiles.DriverCardFile(false, records: true);
        string identity = ((돇.DriverCard)돎.TachographCard.덷(data)).뎜().Identity;
        var day = CardFiles.Day;
        Assert.Equal(DriverEvaluationState.UpToDate, (await ImportAsync(data, identity))?.Evaluation?.State);

        // A new start of the core on the same database folder loads the driver's data from the store.
        var (core, token) = await LoginAsync();
        // Data = true asks for the driver's data, which holds the source read here.
        var source = Assert.Single((await core.DriverLoad(new API_DriverLoad_Request { Token = token, DriverIdentity = identity, Data = true })).Driver.DriverData.Sources);

        var place = Assert.Single(source.NationsAndRegionsInternal.Dictionary);
        Assert.Equal((day.AddHours(7), Nation.Germany, NationAndRegionSource.Card), ((DateTime)place.Key, place.Value.Nation, place.Value.Source));
        var condition = Assert.Single(source.SpecificConditionsInternal.Dictionary);
        Assert.Equal((day.AddHours(12), SpecificConditionType.FerryTrainCrossingBegin), ((DateTime)condition.Key, condition.Value));
        var cardEvent = Assert.Single(source.DriverCardEventsInternal.ToSortedList());
        // The event's begin and end are the card record's 06:00 and 06:30.
        Assert.Equal((day.AddHours(6), EventFaultType.TimeOverlap, day.AddHours(6.5)), ((DateTime)cardEvent.TimeBegin, cardEvent.Key.Type, (DateTime)cardEvent.TimeEnd));
        // The vehicle used: the card in it from first to last use, with the odometer at both.
        var insertion = Assert.Single(source.GetCardInsertions());
        Assert.Equal((day.AddHours(7), day.AddHours(11.5), 1000L, 1250L), (insertion.TimeBegin, insertion.TimeEnd, insertion.OdometerBegin, insertion.OdometerEnd));
    }

    /// <summary>Saves the card file and waits until the evaluation worker has evaluated its driver (the driver with data and evaluation).</summary>
    private static async Task<Driver> ImportAsync(API_WELMERIO_CORE core, string token, byte[] data, string identity)
    {
        var saved = await core.FileSave(new API_FileSave_Request { Token = token, Data = new FileData("driver.ddd", data) });
        // A rejected file fails here at once instead of after the whole poll below.
        Assert.Equal(FileSaveResult.Success, saved.Result);
        await core.FileSaveFinalize(new API_FileSaveFinalize_Request { Token = token });

        // The import worker hands the imported driver to the evaluation worker's queue.
        Driver driver = null;
        // The loop makes up to 450 polls of 100 ms and ends at UpToDate. The last loaded driver is
        // returned either way, possibly null or not up to date, so callers assert the state.
        for (int i = 0; i < 450 && driver?.Evaluation?.State != DriverEvaluationState.UpToDate; i++)
        {
            await Task.Delay(100);
            // Data and Evaluation are both set so the returned driver carries the sources and the
            // evaluation the callers inspect.
            driver = (await core.DriverLoad(new API_DriverLoad_Request { Token = token, DriverIdentity = identity, Data = true, Evaluation = true })).Driver;
        }
        return driver;
    }

    /// <summary>
    /// The drivers' evaluation report with no driver picked (all drivers), once the dashboard lists
    /// the imported driver: it lists the driver's findings, the offences of the evaluation.
    /// </summary>
    [Fact]
    public async Task DriverEvaluationReportForAllDrivers_ListsTheImportedDriversOffences()
    {
        var data = CardFiles.DriverCardFile(false);
        var (core, token) = await LoginAsync();
        // The static overload keeps this core and token for the report built below.
        var driver = await ImportAsync(core, token, data, ((돇.DriverCard)돎.TachographCard.덷(data)).뎜().Identity);
        // The loop makes up to 150 polls, and the pattern is not { Count: > 0 } also waits while
        // Drivers is null. Running out does not fail here; the text assertions below then do.
        for (int i = 0; i < 150 && (await core.DashBoardLoad(new API_DashBoardLoad_Request { Token = token })).Dashboard.Drivers is not { Count: > 0 }; i++)
            await Task.Delay(100);

        // The interval from 2020 to a year ahead holds the card's day, and no driver parameter is
        // given.
        var prms = new List<ReportParam>
        {
            new() { Name = rep_Base.PRM_UTC_TIME_BEGIN, Value = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToString("o") },
            new() { Name = rep_Base.PRM_UTC_TIME_END, Value = DateTime.UtcNow.AddYears(1).ToString("o") },
            new() { Name = rep_Base.PRM_TIME_ZONE, Value = "UTC" }
        };
        using var reporter = await new rep_DriverEvaluation { IsParamsPrepared = true }.BuildToReporter(core, token, prms, new ReportResult());

        // The Texts method of CompanyReportDrivingWithoutCardTests collects every text item of
        // every page, depth-first.
        var texts = reporter.Documents.SelectMany(doc => doc.Pages).SelectMany(CompanyReportDrivingWithoutCardTests.Texts).ToList();
        var offences = driver.Evaluation.RegulationEvaluations.SelectMany(e => e.Messages).ToList();
        // This is checked first so that Assert.All below cannot pass on an empty list.
        Assert.NotEmpty(offences);
        // Each evaluation message's text must appear exactly among the report's texts.
        Assert.All(offences, m => Assert.Contains(m.GetText(), texts));
    }

    [Fact]
    public async Task ImportedCardFile_IsInTheDriversFileListAndDownloadsWithItsData()
    {
        var data = CardFiles.DriverCardFile(false);
        string identity = ((돇.DriverCard)돎.TachographCard.덷(data)).뎜().Identity;
        Assert.Equal(DriverEvaluationState.UpToDate, (await ImportAsync(data, identity))?.Evaluation?.State);
        var (core, token) = await LoginAsync();

        // The driver's file list and the downloads (list page, export) read the cards' download info.
        var file = Assert.Single((await core.DriverFilesLoadInfo(new API_DriverFilesLoadInfo_Request { Token = token, DriverIdentity = identity })).Files);
        Assert.Equal("driver.ddd", file.FileName);
        var download = Assert.Single((await core.DriverDownloadsLoad(new API_DriverDownloadsLoad_Request { Token = token, DriverIdentity = identity })).Downloads);
        // The file list and the download are tied by the same hash, and the stored bytes equal the
        // saved ones.
        Assert.Equal(file.FileHash, download.FileHash);
        Assert.Equal(data, download.Data);
    }

    [Fact]
    public async Task CardFileSavedAfterAnImportedOne_IsImportedAndEvaluatedToo()
    {
        var data = CardFiles.DriverCardFile(false);
        string identity = ((돇.DriverCard)돎.TachographCard.덷(data)).뎜().Identity;
        // This test makes its own core on the folder and logs in with EnableCreateCompany set.
        var core = await API_WELMERIO_CORE.CreateAsync(folder);
        var token = (await core.Login(new API_Login_Request { CompanyID = "ACME", User = "anna", Password = "secret", EnableCreateCompany = true })).Token;

        // The value starts at MinValue so any first evaluation passes. Each later file needs an
        // evaluation newer than the last, so a stale result of the first save cannot satisfy the
        // second.
        DateTime evaluated = DateTime.MinValue;
        // The same bytes are saved under two names.
        foreach (var name in new[] { "first.ddd", "second.ddd" })
        {
            await core.FileSave(new API_FileSave_Request { Token = token, Data = new FileData(name, data) });
            await core.FileSaveFinalize(new API_FileSaveFinalize_Request { Token = token });
            DriverEvaluation evaluation = null;
            for (int i = 0; i < 450 && !(evaluation?.State == DriverEvaluationState.UpToDate && evaluation.Time > evaluated); i++)
            {
                await Task.Delay(100);
                evaluation = (await core.DriverLoad(new API_DriverLoad_Request { Token = token, DriverIdentity = identity, Evaluation = true })).Driver?.Evaluation;
            }
            // The file name given as the message shows which save failed.
            Assert.True(evaluation?.State == DriverEvaluationState.UpToDate && evaluation.Time > evaluated, name);
            // The accepted time becomes the bar for the next file.
            evaluated = evaluation.Time;
        }
    }
}

/// <summary>
/// A vehicle-unit download saved through the core the same way: the import worker decodes it and
/// merges the download into the vehicle's data (identification, the day's activities, the downloaded day).
/// </summary>
public class CoreVehicleFileImportTests : CoreFolderTest
{
    [Fact]
    public async Task SavedVehicleUnitFile_BecomesTheVehiclesData()
    {
        var now = new DateTime(2026, 3, 3, 8, 0, 0, DateTimeKind.Utc);
        var day = new DateTime(2026, 3, 2, 0, 0, 0, DateTimeKind.Utc);
        // The value now is the download time and day is the day before; both are handed to
        // VuDownloadFileTests to build the file.
        var data = VuDownloadFileTests.FirstGenerationDownload(now, day).ToArray();

        var core = await API_WELMERIO_CORE.CreateAsync(folder);
        var token = (await core.Login(new API_Login_Request { CompanyID = "ACME", User = "anna", Password = "secret", EnableCreateCompany = true })).Token;
        var saved = await core.FileSave(new API_FileSave_Request { Token = token, Data = new FileData("vehicle.ddd", data) });
        Assert.Equal(FileSaveResult.Success, saved.Result);
        await core.FileSaveFinalize(new API_FileSaveFinalize_Request { Token = token });

        Vehicle vehicle = null;
        // The loop makes up to 100 polls, about 10 seconds, until the stored last download equals
        // now.
        for (int i = 0; i < 100 && vehicle?.VehicleData?.LastVehicleDownload != now; i++)
        {
            await Task.Delay(100);
            // The identity polled is the vehicle identification number in the built download,
            // which is asserted again below.
            vehicle = (await core.VehicleLoad(new API_VehicleLoad_Request { Token = token, VehicleIdentity = "WDB9066351S123456", Data = true })).Vehicle;
        }

        Assert.Equal(now, vehicle?.VehicleData?.LastVehicleDownload);
        Assert.Equal("WDB9066351S123456", vehicle.Identification.VehicleIdentificationNumber);
        // The five activity changes of the day, all in the driver slot: driving from 06:00.
        Assert.Equal(5, vehicle.VehicleData.DriverActivitiesInternal.Dictionary.Count);
        Assert.Equal(VehicleActivityType.Drive, vehicle.VehicleData.DriverActivitiesInternal.Dictionary[day.AddHours(6)].Type);
        Assert.Empty(vehicle.VehicleData.CoDriverActivitiesInternal.Dictionary);
        var period = Assert.Single(vehicle.VehicleData.DownloadedPeriodsInternal.Items);
        // The downloaded period is expected to start at midnight of day.
        Assert.Equal(day, (DateTime)period.TimeBegin);
    }

    [Fact]
    public async Task SavedVehicleUnitFile_IsEvaluated()
    {
        var now = new DateTime(2026, 3, 3, 8, 0, 0, DateTimeKind.Utc);
        // The expression now.Date.AddDays(-1) gives 2 March 2026, the same day the other test
        // builds.
        var data = VuDownloadFileTests.FirstGenerationDownload(now, now.Date.AddDays(-1)).ToArray();
        var core = await API_WELMERIO_CORE.CreateAsync(folder);
        var token = (await core.Login(new API_Login_Request { CompanyID = "ACME", User = "anna", Password = "secret", EnableCreateCompany = true })).Token;
        await core.FileSave(new API_FileSave_Request { Token = token, Data = new FileData("vehicle.ddd", data) });
        await core.FileSaveFinalize(new API_FileSaveFinalize_Request { Token = token });

        // The import worker hands the imported vehicle to the evaluation worker's queue.
        VehicleEvaluation evaluation = null;
        // The loop makes up to 150 polls, about 15 seconds, until the state is Evaluated.
        for (int i = 0; i < 150 && evaluation?.State != VehicleEvaluationState.Evaluated; i++)
        {
            await Task.Delay(100);
            evaluation = (await core.VehicleLoad(new API_VehicleLoad_Request { Token = token, VehicleIdentity = "WDB9066351S123456", Evaluation = true })).Vehicle?.Evaluation;
        }

        Assert.Equal(VehicleEvaluationState.Evaluated, evaluation?.State);
        // The evaluation overview carries the same download time as the vehicle data.
        Assert.Equal(now, evaluation.Overview.LastVehicleDownload);
    }

    [Fact]
    public async Task VehicleAndHolidaysSavedBeforeANewStart_AreThereAfterIt()
    {
        var now = new DateTime(2026, 3, 3, 8, 0, 0, DateTimeKind.Utc);
        var data = VuDownloadFileTests.FirstGenerationDownload(now, now.Date.AddDays(-1)).ToArray();
        var (core, token) = await LoginAsync();
        await core.FileSave(new API_FileSave_Request { Token = token, Data = new FileData("vehicle.ddd", data) });
        await core.FileSaveFinalize(new API_FileSaveFinalize_Request { Token = token });
        // This waits up to 100 polls for the vehicle to exist, so it is stored before the restart.
        for (int i = 0; i < 100 && (await core.VehicleLoad(new API_VehicleLoad_Request { Token = token, VehicleIdentity = "WDB9066351S123456" })).Vehicle == null; i++)
            await Task.Delay(100);
        var holidays = new API.Interface.Holidays();
        // One added holiday for CZ on 4 March 2026, named Firma, which the check after the restart
        // looks for.
        holidays.GetOrCreate("CZ").Overrides.Add(new HolidayOverride { Date = new DateTime(2026, 3, 4), Kind = HolidayOverrideKind.Add, Name = "Firma" });
        await core.HolidayOverridesSave(new API_HolidayOverridesSave_Request { Token = token, Holidays = holidays });

        // A new start of the program on the same database.
        var restarted = await API_WELMERIO_CORE.CreateAsync(folder);
        token = (await restarted.Login(new API_Login_Request { CompanyID = "ACME", User = "anna", Password = "secret" })).Token;
        DashBoard dashboard = null;
        // The pattern is null or 0 keeps polling while the dashboard, its vehicle list or that
        // list's entries are missing, for up to 300 polls, about 30 seconds.
        for (int i = 0; i < 300 && dashboard?.Vehicles?.Count is null or 0; i++)
        {
            await Task.Delay(100);
            dashboard = (await restarted.DashBoardLoad(new API_DashBoardLoad_Request { Token = token, UtcSince = DateTime.MinValue })).Dashboard;
        }

        Assert.Equal("WDB9066351S123456", Assert.Single(dashboard.Vehicles).Identity);
        var overrides = (await restarted.HolidayOverridesLoad(new API_HolidayOverridesLoad_Request { Token = token })).Holidays.Find("CZ");
        // The ?? [] turns a missing CZ entry into an empty list, so Assert.Single fails instead of
        // throwing on null.
        Assert.Equal("Firma", Assert.Single(overrides?.Overrides ?? []).Name);
    }
}

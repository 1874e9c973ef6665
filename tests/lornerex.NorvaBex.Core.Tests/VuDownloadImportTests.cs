using lornerex.MishmashDB;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

/// <summary>
/// The VU download import (돎.덴): a first generation download merged into a vehicle of the company
/// store gives its identification, the activities of the day and the downloaded day.
/// </summary>
public class VuDownloadImportTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "vu-import-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        try { Directory.Delete(folder, true); } catch (IOException) { }
    }

    [Fact]
    public async Task FirstGenerationDownload_IsMergedIntoTheVehicle()
    {
        var now = new DateTime(2026, 3, 3, 8, 0, 0, DateTimeKind.Utc);
        var day = new DateTime(2026, 3, 2, 0, 0, 0, DateTimeKind.Utc);
        var download = new global::돎.뎯();
        download.돇(VuDownloadFileTests.FirstGenerationDownload(now, day));

        Directory.CreateDirectory(folder);
        var db = await mmDB_SQLite.CreateAsync(Path.Combine(folder, "core.db"), "core");
        var api = await API_DATABASE.FROM_COMPANY_LOGIN(db, "ACME", "anna", "secret", enableCreateCompany: true);
        var vehicle = new Vehicle { Identity = "1AB2345" };
        using (var con = await api.OpenConnectionAsync())
        {
            await global::돎.덴.덷(api, con, vehicle, download);
        }

        Assert.Equal("WDB9066351S123456", vehicle.Identification.VehicleIdentificationNumber);
        Assert.Equal(now, vehicle.VehicleData.LastVehicleDownload);
        // The five activity changes of the day, all in the driver slot: driving from 06:00.
        Assert.Equal(5, vehicle.VehicleData.DriverActivitiesInternal.Dictionary.Count);
        Assert.Equal(VehicleActivityType.Drive, vehicle.VehicleData.DriverActivitiesInternal.Dictionary[day.AddHours(6)].Type);
        Assert.Empty(vehicle.VehicleData.CoDriverActivitiesInternal.Dictionary);
        var period = Assert.Single(vehicle.VehicleData.DownloadedPeriodsInternal.Items);
        Assert.Equal(day, (DateTime)period.TimeBegin);
    }
}

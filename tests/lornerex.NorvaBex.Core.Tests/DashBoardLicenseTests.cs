using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

/// <summary>
/// The dashboard as the main view polls it (DashBoardLoad after a login): its licence part counts
/// the company's drivers, sent again when the count changes after a driver is saved.
/// </summary>
public class DashBoardLicenseTests : CoreFolderTest
{
    [Fact]
    public async Task DashBoardLicenseCountsTheSavedDriver()
    {
        var core = await API_WELMERIO_CORE.CreateAsync(folder);
        var token = (await core.Login(new API_Login_Request { CompanyID = "DASH", User = "anna", Password = "secret", EnableCreateCompany = true })).Token;

        await core.DriverSave(new API_DriverSave_Request { Token = token, Driver = new Driver { Identity = "D1" } });

        DashBoardLicense? license = null;
        for (int i = 0; i < 100 && license?.DriversInDb != 1; i++)
        {
            var dashboard = (await core.DashBoardLoad(new API_DashBoardLoad_Request { Token = token, UtcSince = DateTime.MinValue })).Dashboard;
            license = dashboard.License ?? license;
            await Task.Delay(100);
        }

        Assert.Equal(1, license?.DriversInDb);
    }
}

using lornerex.NorvaBex.API.Interface;
using Xunit;
using 쯒;

namespace lornerex.NorvaBex.App.Tests;

/// <summary>The drivers dashboard's document warning, measured against the watch limits.</summary>
[Collection("bbApp")]
public class DriversDashboardTests
{
    public DriversDashboardTests(AppFixture app) { }

    [Fact]
    public void ADocumentEndingWithinTheWarnDaysWarnsUnlessTheDriverHasLeft()
    {
        int warnDays = AppState.WatchLimits.DocumentWarnDays;
        var driver = new DashBoardDriver
        {
            FullName = "Driver",
            PersonalDocuments = new DriverDocuments { DrivingLicenseValidUntil = DateTime.UtcNow.AddDays(warnDays - 1) },
        };
        Assert.True(ScreenDriversDashboard.HasDocumentWarnings(driver));

        driver.PersonalDocuments.DrivingLicenseValidUntil = DateTime.UtcNow.AddDays(warnDays + 1);
        Assert.False(ScreenDriversDashboard.HasDocumentWarnings(driver));

        // An expired document warns too, but not once the driver's employment has ended.
        driver.PersonalDocuments.DrivingLicenseValidUntil = DateTime.UtcNow.AddDays(-5);
        Assert.True(ScreenDriversDashboard.HasDocumentWarnings(driver));
        driver.EmploymentEndDate = DateTime.UtcNow.AddDays(-1);
        Assert.False(ScreenDriversDashboard.HasDocumentWarnings(driver));
    }
}

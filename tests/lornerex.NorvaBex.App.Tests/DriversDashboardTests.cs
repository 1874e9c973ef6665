using lornerex.NorvaBex.API.Interface;
using Xunit;
using ShellCore;

namespace lornerex.NorvaBex.App.Tests;

/// <summary>The drivers dashboard's document warning, measured against the watch limits; the drivers list the shell opens.</summary>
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

    /// <summary>The drivers list's days since the last card download: a download one year ago reads as one year.</summary>
    [Fact]
    public void ACardDownloadOneYearAgoShowsItsCountInTheSingleYearText()
    {
        Assert.Equal("před 1 rokem", ZWelmerio.Texts.Days(400));
        Assert.Equal("před 2 lety", ZWelmerio.Texts.Days(800));
    }

    /// <summary>
    /// The drivers list the shell opens (the home page's drivers button, the end of an import) shows
    /// each driver's card download and expiry from the dashboard's evaluation overview, and "never"
    /// for a driver whose card was never downloaded.
    /// </summary>
    [Fact]
    public void TheDriversListShowsTheCardsLastDownloadAndExpiryOrNever()
    {
        var download = new DateTime(2026, 3, 3, 0, 0, 0, DateTimeKind.Utc);
        var dashboard = AppState.Dashboard;
        AppState.Dashboard = new DashBoard
        {
            Drivers =
            {
                new DashBoardDriver { Identity = "1", FullName = "Erika", EvaluationOverview = new DriverEvaluationOverview { LastCardDownload = download, CardExpiry = download.AddYears(4) } },
                new DashBoardDriver { Identity = "2", FullName = "Jan" },
            }
        };
        try
        {
            var shell = new MainShell();
            shell.ShowDriverList();
            static IEnumerable<lornerex.App.UI.uiObject> All(lornerex.App.UI.uiObject o) => o.Children.GetCopy().SelectMany(All).Prepend(o);
            var source = All(shell.ContentPanel).OfType<lornerex.App.UI.uiTable>().Single().DataSource;
            var columns = source.Header.GetDisplayHeader();
            object[] Row(string name) => columns.Select(c => c.GetValue(source.Data.Cast<DashBoardDriver>().Single(d => d.FullName == name))).ToArray();

            Assert.Equal(new object[] { download, download.AddYears(4) }, Row("Erika")[^2..]);
            Assert.Equal(new object[] { CsLocalizationText.DownloadName_Nikdy, CsLocalizationText.DownloadName_Nikdy }, Row("Jan")[^2..]);
        }
        finally
        {
            AppState.Dashboard = dashboard;
        }
    }
}

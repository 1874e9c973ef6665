/*
 * Logs in to a fresh core through CoreFolderTest.LoginAsync and builds company-wide reports with
 * BuildToReporter, as the viewer does, collecting the text of every page. The all-vehicles company
 * report only has to yield some text for a company with no vehicles. The tasks report must print
 * the header parameter it was given.
 */
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Core.Reports;
using lornerex.NorvaBex.Reports;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

/// <summary>
/// Reports over the whole company built through the core as the viewer builds them, for a new
/// company (no drivers, no vehicles).
/// </summary>
public class CompanyWideReportTests : CoreFolderTest
{
    private static async Task<List<string>> BuildAsync(rep_Base report, API_WELMERIO_CORE core, string token, List<ReportParam> prms)
    {
        // SelectMany is lazy, so ToList copies the texts out before the using declaration disposes
        // the reporter at the end of the method.
        using var reporter = await report.BuildToReporter(core, token, prms, new ReportResult());
        return reporter.Documents.SelectMany(doc => doc.Pages).SelectMany(CompanyReportDrivingWithoutCardTests.Texts).ToList();
    }

    [Fact]
    public async Task CompanyReportForAllVehicles_OfACompanyWithoutVehicles_IsBuilt()
    {
        var (core, token) = await LoginAsync();
        var prms = CompanyReportDrivingWithoutCardTests.Params(new DateTime(2026, 3, 2, 0, 0, 0, DateTimeKind.Utc), null);

        var texts = await BuildAsync(new rep_CompanyReport_00 { IsParamsPrepared = true }, core, token, prms);

        Assert.NotEmpty(texts);
    }

    [Fact]
    public async Task TasksReport_PrintsTheHeaderTextOfItsParameterPage()
    {
        var (core, token) = await LoginAsync();
        var prms = new List<ReportParam> { new() { Name = rep_Base.PRM_HEADER, Value = "Kopf Test" } };

        var texts = await BuildAsync(new rep_Tasks_00 { IsParamsPrepared = true }, core, token, prms);

        Assert.Contains("Kopf Test", texts);
    }
}

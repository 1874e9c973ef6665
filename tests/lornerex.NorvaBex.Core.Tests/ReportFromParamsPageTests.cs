using System.Reflection;
using System.Text;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Core.Reports;
using lornerex.NorvaBex.Reports;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

/// <summary>
/// A report opened from the reports page: built from its own parameters (copied as the viewer
/// copies them) it shows its parameter page; a click on the period row picks the period through
/// the host, the build button builds it and the print writes it as PDF.
/// </summary>
public class ReportFromParamsPageTests
{
    /// <summary>Test API: the company, no drivers and no regulations; every other call fails.</summary>
    public class FakeApi : DispatchProxy
    {
        protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
        {
            nameof(API_WELMERIO_INTERFACE.DashBoardLoad) => Task.FromResult(new API_DashBoardLoad_Response { Dashboard = new DashBoard() }),
            nameof(API_WELMERIO_INTERFACE.CompanyLoad) => Task.FromResult(new API_CompanyLoad_Response { Company = new CompanyDetails { Name = "Firma" } }),
            nameof(API_WELMERIO_INTERFACE.RegulationsLoad) => Task.FromResult(new API_RegulationsLoad_Response()),
            _ => throw new NotSupportedException(method.Name)
        };
    }

    /// <summary>The host's pickers: the period picker answers with March 2026.</summary>
    public class FakeUI : DispatchProxy
    {
        protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
        {
            nameof(API_REPORT_UI_INTERFACE.PickInterval) => Task.FromResult<(DateTime From, DateTime To)?>((new DateTime(2026, 3, 1, 0, 0, 0, DateTimeKind.Utc), new DateTime(2026, 4, 1, 0, 0, 0, DateTimeKind.Utc))),
            _ => throw new NotSupportedException(method.Name)
        };
    }

    [Fact]
    public async Task DriverEvaluation_PeriodPickedOnItsParameterPage_IsBuiltAndPrintedAsPdf()
    {
        var api = DispatchProxy.Create<API_WELMERIO_INTERFACE, FakeApi>();
        var report = new rep_DriverEvaluation { UI = DispatchProxy.Create<API_REPORT_UI_INTERFACE, FakeUI>() };
        report.IsParamsPrepared = report.BuildOnOpen;
        var prms = report.GetReportInfo(null).Parameters
            .Select(p => new ReportParam { Name = p.Name, ParseType = p.ParseType, Description = p.Description, Value = p.Value }).ToList();

        using var paramsPage = await report.BuildToReporter(api, "token", prms, null);
        Assert.True(report.IsParamsView);
        var document = paramsPage.Documents.Single();
        var page = document.Pages.Single();
        // The period row is on the page the viewer shows, where it can be clicked.
        var period = page.EnumerateActive().Single(h => h.Item.Name == rep_Base.ITEM_INTERVAL);
        Assert.True(period.Rect.Height > 0 && period.Rect.Left + period.Rect.Width <= page.Position.Width);

        Assert.Equal(repClickResult.Rebuild, await report.OnItemClick(new repClickContext(period.Item, document, 0)));
        report.IsParamsPrepared = true;
        using var built = await report.BuildToReporter(api, "token", prms, null);
        Assert.False(report.IsParamsView);
        using var pdf = new MemoryStream();
        report.PrintToStream(built, pdf);
        Assert.StartsWith("%PDF", Encoding.ASCII.GetString(pdf.ToArray(), 0, 4));
    }
}

/*
 * Builds rep_DriverWorkStatement against a DispatchProxy API that serves one driver with card
 * activities, prints it to PDF and checks the caption, the 4:30 driving entries and the PDF
 * header. The page texts are gathered from the reporter's item tree by reflection, because
 * TextItem's Text property is non-public.
 */
using System.Reflection;
using System.Text;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Reports;
using Xunit;

namespace lornerex.NorvaBex.Reports.Tests;

public class ReportTests
{
    /// <summary>Test API: answers the four loads the report makes from fixed data; every other call fails.</summary>
    public class FakeApi : DispatchProxy
    {
        /// <summary>
        /// The test fills in this Driver after the proxy is created. DriverLoad returns it only
        /// when the requested identity matches, and null otherwise.
        /// </summary>
        public Driver Driver = new();

        /// <summary>
        /// DispatchProxy routes every interface call here by method name. Each answer is an already
        /// completed Task, and any call beyond these four throws NotSupportedException, which fails
        /// the build.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
        {
            nameof(API_WELMERIO_INTERFACE.DriverLoad) => Task.FromResult(new API_DriverLoad_Response { Driver = ((API_DriverLoad_Request)args[0]).DriverIdentity == Driver.Identity ? Driver : null }),
            nameof(API_WELMERIO_INTERFACE.CompanyLoad) => Task.FromResult(new API_CompanyLoad_Response { Company = new CompanyDetails { Name = "Firma" } }),
            nameof(API_WELMERIO_INTERFACE.RegulationsLoad) => Task.FromResult(new API_RegulationsLoad_Response()),
            nameof(API_WELMERIO_INTERFACE.HolidaysLoad) => Task.FromResult(new API_HolidaysLoad_Response()),
            _ => throw new NotSupportedException(method.Name)
        };
    }

    /// <summary>
    /// Text is non-public on TextItem, so it is read through reflection with the NonPublic binding
    /// flag.
    /// </summary>
    private static readonly PropertyInfo TextOf = typeof(lornerex.App.ReporterEngine.TextItem).GetProperty("Text", BindingFlags.Instance | BindingFlags.NonPublic)!;

    /// <summary>
    /// The walk is depth-first: a TextItem's own text comes before the texts of its children, in
    /// order.
    /// </summary>
    private static IEnumerable<string> Texts(lornerex.App.ReporterEngine.Item item)
        => (item is lornerex.App.ReporterEngine.TextItem t ? new[] { (string)TextOf.GetValue(t)! } : [])
            .Concat(item.Items.SelectMany(Texts));

    [Fact]
    public async Task DriverWorkStatement_IsBuiltToPdf()
    {
        var api = DispatchProxy.Create<API_WELMERIO_INTERFACE, FakeApi>();
        // The object Create returns is a FakeApi, so casting through object reaches its Driver
        // field.
        var driver = ((FakeApi)(object)api).Driver;
        driver.Identity = "D1";
        driver.PersonalInformation.FullName = new FullName { FirstName = "Jan", Surname = "Novak" };
        var day = new DateTime(2026, 3, 2, 0, 0, 0, DateTimeKind.Utc);
        var source = new DriverDataSource { Source = new DriverDataSourceIdentification { SourceType = DriverDataSourceType.Card }, TimeEnd = day.AddDays(1) };
        // Changes at 00:00 (rest), 07:00 (Dynamic) and 11:30 (rest) give 4.5 hours of Dynamic
        // activity, printed as 4:30.
        source.ActivitiesInternal.Dictionary[day] = new DriverActivity { Type = DriverActivityType.Rest };
        source.ActivitiesInternal.Dictionary[day.AddHours(7)] = new DriverActivity { Type = DriverActivityType.Dynamic };
        source.ActivitiesInternal.Dictionary[day.AddHours(11.5)] = new DriverActivity { Type = DriverActivityType.Rest };
        driver.DriverData = new DriverData { Sources = { source } };

        var prms = new List<ReportParam>
        {
            new() { Name = rep_Base.PRM_DRIVERS, Value = "D1" },
            new() { Name = rep_Base.PRM_UTC_TIME_BEGIN, Value = day.ToString("o") },
            new() { Name = rep_Base.PRM_UTC_TIME_END, Value = day.AddDays(1).ToString("o") },
            new() { Name = rep_Base.PRM_TIME_ZONE, Value = "UTC" }
        };
        var report = new rep_DriverWorkStatement { IsParamsPrepared = true };
        var result = new ReportResult();
        using var reporter = await report.BuildToReporter(api, "token", prms, result);
        using var pdf = new MemoryStream();
        reporter.PrintToPdf(pdf);

        // The day row and the total carry the 4:30 of driving from the card data.
        var texts = reporter.Documents.SelectMany(d => d.Pages).SelectMany(Texts).ToList();
        Assert.Contains("Jan", result.Caption);
        // At least two hits are expected, one for the day row and one for the total. The message
        // lists every text so a failure shows what was printed.
        Assert.True(texts.Count(t => t == "4:30") >= 2, string.Join("|", texts));
        // A PDF file starts with the bytes %PDF.
        Assert.StartsWith("%PDF", Encoding.ASCII.GetString(pdf.ToArray(), 0, 4));
    }
}

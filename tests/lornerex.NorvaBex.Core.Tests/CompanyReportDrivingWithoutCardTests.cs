using System.Reflection;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Core.Reports;
using lornerex.NorvaBex.Reports;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

/// <summary>
/// The company report built with only its driving-without-card section: the section lists the
/// vehicle's driving in the driver slot without a card (and not the driving with one) in the
/// company report's reporter.
/// </summary>
public class CompanyReportDrivingWithoutCardTests
{
    /// <summary>Test API: the company and one vehicle; every other call fails.</summary>
    public class FakeApi : DispatchProxy
    {
        public Vehicle Vehicle = new() { Identity = "V1" };

        protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
        {
            nameof(API_WELMERIO_INTERFACE.VehicleLoad) => Task.FromResult(new API_VehicleLoad_Response { Vehicle = ((API_VehicleLoad_Request)args[0]).VehicleIdentity == Vehicle.Identity ? Vehicle : null }),
            nameof(API_WELMERIO_INTERFACE.CompanyLoad) => Task.FromResult(new API_CompanyLoad_Response { Company = new CompanyDetails { Name = "Firma" } }),
            _ => throw new NotSupportedException(method.Name)
        };
    }

    private static readonly PropertyInfo TextOf = typeof(lornerex.App.ReporterEngine.TextItem).GetProperty("Text", BindingFlags.Instance | BindingFlags.NonPublic)!;

    internal static IEnumerable<string> Texts(lornerex.App.ReporterEngine.Item item)
        => (item is lornerex.App.ReporterEngine.TextItem t ? new[] { (string)TextOf.GetValue(t)! } : [])
            .Concat(item.Items.SelectMany(Texts));

    [Fact]
    public async Task DrivingWithoutCardSection_ListsOnlyTheDrivingWithoutCard()
    {
        var api = DispatchProxy.Create<API_WELMERIO_INTERFACE, FakeApi>();
        var day = new DateTime(2026, 3, 2, 0, 0, 0, DateTimeKind.Utc);
        var activities = new VehicleData().DriverActivitiesInternal;
        activities.Dictionary[day.AddHours(6)] = new VehicleActivity { Type = VehicleActivityType.Drive, CardState = VehicleActivityCardState.Inserted };
        activities.Dictionary[day.AddHours(7)] = new VehicleActivity { Type = VehicleActivityType.Rest, CardState = VehicleActivityCardState.Inserted };
        activities.Dictionary[day.AddHours(8)] = new VehicleActivity { Type = VehicleActivityType.Drive, CardState = VehicleActivityCardState.None };
        activities.Dictionary[day.AddHours(9.5)] = new VehicleActivity { Type = VehicleActivityType.Rest, CardState = VehicleActivityCardState.None };
        ((FakeApi)(object)api).Vehicle.VehicleData = new VehicleData { DriverActivitiesInternal = activities };

        var report = new rep_CompanyReport_00 { IsParamsPrepared = true };
        using var reporter = await report.BuildToReporter(api, "token", Params(day, "V1"), new ReportResult());
        using var pdf = new MemoryStream();
        reporter.PrintToPdf(pdf);

        var texts = reporter.Documents.SelectMany(doc => doc.Pages).SelectMany(Texts).ToList();
        // One period of 1:30 and its total; the hour of driving with a card is not listed.
        Assert.True(texts.Count(t => t == "1:30") == 2, string.Join("|", texts));
        Assert.DoesNotContain("1:00", texts);
        Assert.All(reporter.Documents, doc => Assert.False(string.IsNullOrEmpty(doc.Folder)));
    }

    /// <summary>The company report's parameters for the day with only its driving-without-card section (vehicles null: all).</summary>
    internal static List<ReportParam> Params(DateTime day, string? vehicles) => new()
        {
            // The company report's interval and its sections' switches (their names are hidden
            // texts); the sections read the interval and vehicles under the shared names.
            new() { Name = d.hb.돖뎹(), Value = day.ToString("o") },
            new() { Name = d.hb.돖뎣(), Value = day.AddDays(1).ToString("o") },
            new() { Name = d.hb.돖뎓(), Value = rep_Base.NO },
            new() { Name = d.hb.돖돔(), Value = rep_Base.NO },
            new() { Name = d.hb.돖뎽(), Value = rep_Base.NO },
            new() { Name = d.hb.돖뎳(), Value = rep_Base.YES },
            new() { Name = rep_Base.PRM_UTC_TIME_BEGIN, Value = day.ToString("o") },
            new() { Name = rep_Base.PRM_UTC_TIME_END, Value = day.AddDays(1).ToString("o") },
            new() { Name = rep_Base.PRM_VEHICLES, Value = vehicles },
            new() { Name = rep_Base.PRM_TIME_ZONE, Value = "UTC" }
        };
}

/*
 * Builds a Driver whose EU-group evaluation holds one shift and one 45-minute safety rest, and
 * makes a DriverTimeline from it. It then summarizes the day with only safety breaks counted.
 * SafetyBreakLimit of 30 minutes must cap both the break total and Worked at 30 minutes.
 */
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Reports.Data;
using Xunit;

namespace lornerex.NorvaBex.Reports.Tests;

public class DriverTimelineTests
{
    [Fact]
    public void SafetyBreakTotalIsCappedByTheLimitAsInTheWorkedTime()
    {
        var day = new DateTime(2026, 3, 2, 0, 0, 0, DateTimeKind.Utc);
        var eu = new RegulationInfo { Name = "561", Group = RegulationGroup.Eec };
        var evaluation = new DriverRegulationEvaluation { Identity = "561", Regulation = eu };
        // One shift 06:00-16:00 with a 45-minute safety break at 10:00.
        evaluation.AetrDaysInternal.Items.Add(new AetrDayInterval(day.AddHours(6), day.AddHours(16), day.AddHours(30)));
        evaluation.SafetyRestsInternal.Items.Add(new SmallTimeInterval(day.AddHours(10), day.AddHours(10.75)));
        // The regulation name 561 matches the evaluation's Identity and the catalog entry's Name.
        var driver = new Driver
        {
            Identity = "D1",
            EffectiveRegulations = { new DriverRegulation { RegulationName = "561", RegulationScope = RegulationScope.MaximumPeriod, Time = day.AddDays(-10) } },
            Evaluation = new DriverEvaluation { RegulationEvaluations = { evaluation } }
        };
        var timeline = DriverTimeline.Create(driver, new DriverTimelineOptions { Catalog = [eu] });

        // With driving, other work, availability and documents all off, only the 45-minute rest
        // can reach Worked. The 30-minute limit trims it to 30.
        var summary = timeline.Summarize(day, day.AddDays(1), new SummaryRules { Driving = false, OtherWork = false, Availability = false, Documents = false, SafetyBreakLimit = TimeSpan.FromMinutes(30) });

        Assert.Equal(TimeSpan.FromMinutes(30), summary.Worked);
        Assert.Equal(TimeSpan.FromMinutes(30), summary.SafetyBreaks);
    }
}

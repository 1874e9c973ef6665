using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class Eu561EvaluatorTests
{
    private static readonly DateTime Monday = new(2026, 1, 5);

    /// <summary>
    /// A driver's week evaluated as the evaluation context runs it: the registry loaded, the
    /// default norm assignment (EU 561/2006), the card activities added, then prepared and
    /// evaluated. Monday to Friday from 06:00: 4 h driving, 45 min break, 4 h driving, rest to
    /// 06:00 the next day (Friday's rest is still going on where the data ends); `wednesday` adds to
    /// Wednesday.
    /// </summary>
    private static List<돛.Finding> Evaluate(Action<Action<DateTime, DateTime, string>, DateTime> wednesday = null)
    {
        돎.DriverEvaluation.덷();
        var context = new 돎.DriverEvaluation();
        context.bzx.RebuildDefault();
        for (int day = 0; day < 5; day++)
        {
            DateTime t = Monday.AddDays(day).AddHours(6);
            void Add(DateTime from, DateTime to, string code) { context.덷(code, from, to, false); t = to; }
            Add(t, t.AddHours(4), d.hb.돫());
            Add(t, t.AddMinutes(45), d.hb.돐());
            Add(t, t.AddHours(4), d.hb.돫());
            if (day == 2 && wednesday != null)
                wednesday(Add, t);
            Add(t, Monday.AddDays(day + 1).AddHours(6), d.hb.돐());
        }
        context.덷(true);
        return context.돏().ToList();
    }

    /// <summary>
    /// Three weeks of daily driving without a weekly rest, evaluated by the core's evaluator against
    /// the default regulation (EU 561/2006): the weekly-rest finding is a message of the weekly-rest
    /// class, which the report groups by and the undocumented periods' extension looks for.
    /// </summary>
    [Fact]
    public void WeeksWithoutWeeklyRest_YieldAWeeklyRestMessage()
    {
        var source = new lornerex.NorvaBex.API.Interface.DriverDataSource { TimeEnd = Monday.AddDays(21) };
        for (int day = 0; day < 21; day++)
        {
            DateTime t = DateTime.SpecifyKind(Monday.AddDays(day), DateTimeKind.Utc);
            source.ActivitiesInternal.Dictionary[t] = new() { Type = lornerex.NorvaBex.API.Interface.DriverActivityType.Break };
            source.ActivitiesInternal.Dictionary[t.AddHours(6)] = new() { Type = lornerex.NorvaBex.API.Interface.DriverActivityType.Driving };
            source.ActivitiesInternal.Dictionary[t.AddHours(10)] = new() { Type = lornerex.NorvaBex.API.Interface.DriverActivityType.Break };
        }
        var evaluation = new lornerex.NorvaBex.API.Interface.DriverEvaluation { Time = Monday.AddDays(22) };

        new 돛.뎨().돎(new() { Identity = "D1" }, source, evaluation, [new()]);

        Assert.Contains(evaluation.RegulationEvaluations.SelectMany(e => e.Messages), m => m.Class == lornerex.NorvaBex.API.Interface.MessageClass.WeeklyRest);
    }

    [Fact]
    public void CompliantWeek_YieldsNoFinding()
    {
        Assert.Empty(Evaluate());
    }

    [Fact]
    public void DayWithElevenHoursDriving_YieldsTheDailyDrivingFinding()
    {
        // Wednesday: a second 45 min break and 3 h more driving, 660 min in all.
        var findings = Evaluate((add, t) =>
        {
            add(t, t.AddMinutes(45), d.hb.돐());
            add(t.AddMinutes(45), t.AddMinutes(225), d.hb.돫());
        });
        var finding = Assert.Single(findings.OfType<덳.돤>());
        Assert.Equal(Monday.AddDays(2).AddHours(6), finding.뎳());
    }

    /// <summary>
    /// Monday to Thursday as above; Friday 270 min driving, 45 min break, 270 min driving, 45 min
    /// break and 120 min driving (660 min), then a regular weekly rest to Sunday 18:00 and 4 h more
    /// driving. With a
    /// reported period of the kind eh.뎡 on Friday, the 120 minutes driven after the break to reach
    /// the weekly rest are left out of Friday's driving (540 min: neither the 10-hour nor the
    /// extended-day finding); without it the 10-hour finding stays.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LastDayBeforeRegularWeeklyRest_ReportedPeriodLeavesTheLastTwoHoursOut(bool reported)
    {
        돎.DriverEvaluation.덷();
        var context = new 돎.DriverEvaluation();
        context.bzx.RebuildDefault();
        DateTime t = Monday.AddHours(6);
        void Add(DateTime to, string code) { context.덷(code, t, to, false); t = to; }
        for (int day = 0; day < 4; day++)
        {
            Add(t.AddHours(4), d.hb.돫());
            Add(t.AddMinutes(45), d.hb.돐());
            Add(t.AddHours(4), d.hb.돫());
            Add(Monday.AddDays(day + 1).AddHours(6), d.hb.돐());
        }
        DateTime friday = t;
        Add(t.AddMinutes(270), d.hb.돫());
        Add(t.AddMinutes(45), d.hb.돐());
        Add(t.AddMinutes(270), d.hb.돫());
        Add(t.AddMinutes(45), d.hb.돐());
        Add(t.AddMinutes(120), d.hb.돫());
        if (reported)
            context.덷(friday, t, 돛.ReportedPeriod.eh.뎡, string.Empty, string.Empty);
        Add(Monday.AddDays(6).AddHours(18), d.hb.돐());
        Add(t.AddHours(4), d.hb.돫());
        Add(Monday.AddDays(8), d.hb.돐());
        context.덷(true);
        var findings = context.돏().ToList();

        Assert.Equal(!reported, findings.OfType<덳.돤>().Any(f => f.뎳() == friday));
        if (reported)
            Assert.DoesNotContain(findings.OfType<덳.뎔>(), f => f.뎳() == friday);
    }

    /// <summary>
    /// Twelve days and 90 minutes between weekly rests (17370 min) under the irregular variant of
    /// the 2017 norm, which Norm561_2017.CheckRestInterval reports for a gap over 17280 minutes: the
    /// finding is graded in the lowest violation band, as the six-day finding's smallest excess is.
    /// </summary>
    [Fact]
    public void TimeBetweenWeeklyRestsJustOverTwelveDays_IsGradedInTheLowestBand()
    {
        var finding = new Norm561Findings.ExceededTimeBetweenWeeklyRests12(Monday, Monday.AddMinutes(17370), 17370);

        Assert.Equal(돛.Finding.ek.돎, finding.돛());
    }
}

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
    private static List<돛.ei> Evaluate(Action<Action<DateTime, DateTime, string>, DateTime> wednesday = null)
    {
        돎.뎅.덷();
        var context = new 돎.뎅();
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
}

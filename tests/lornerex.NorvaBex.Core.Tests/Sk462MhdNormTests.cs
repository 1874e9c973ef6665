using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class Sk462MhdNormTests
{
    [Fact]
    public void EightHourDailyRest_YieldsTheReducedRestFinding()
    {
        // The driver is assigned the SK 462 MHD norm (돖.돉); Monday from 06:00: 4 h driving,
        // 45 min break, 4 h driving, 8 h rest (under 11 h within Monday's 24 hours), then the same
        // again from 22:45 with a long rest after it.
        돎.뎅.덷();
        var context = new 돎.뎅();
        context.bzx.AddEntry(1, new DateTime(2000, 1, 1), d.hb.뎚뎱(), d.hb.돒뎲(), TimeZoneInfo.Local.Id);
        context.bzx.Rebuild(null);
        DateTime t = new DateTime(2026, 1, 5, 6, 0, 0);
        void Add(double minutes, string code) { context.덷(code, t, t.AddMinutes(minutes), false); t = t.AddMinutes(minutes); }
        Add(240, d.hb.돫());
        Add(45, d.hb.돐());
        Add(240, d.hb.돫());
        Add(480, d.hb.돐());
        Add(240, d.hb.돫());
        Add(45, d.hb.돐());
        Add(240, d.hb.돫());
        Add(1440, d.hb.돐());
        context.덷(true);

        var finding = Assert.Single(context.돏().OfType<뎙.뎑>());
        Assert.Equal(new DateTime(2026, 1, 5, 6, 0, 0), finding.뎳());
    }
}

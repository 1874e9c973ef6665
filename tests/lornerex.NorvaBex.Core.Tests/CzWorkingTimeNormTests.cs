using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class CzWorkingTimeNormTests
{
    [Fact]
    public void DayShiftOverThirteenHoursOfWork_YieldsTheShiftLengthFinding()
    {
        // The driver is assigned EU 561 (it finds the shifts) and the CZ working-time norm section
        // (덳.돧 over the NV 589 MHD PD rules 돖.뎼); Monday from 06:00: 4 h driving, 45 min break,
        // 4 h driving, 45 min break, 6 h other work (14 h of work, none at night), then rest.
        돎.뎅.덷();
        var context = new 돎.뎅();
        context.bzx.AddEntry(1, new DateTime(2000, 1, 1), d.hb.뎚뎱(), d.hb.뎚뎗(), TimeZoneInfo.Local.Id);
        context.bzx.AddEntry(2, new DateTime(2000, 1, 1), d.hb.뎚뎱(), d.hb.뎴뎽(), TimeZoneInfo.Local.Id);
        context.bzx.Rebuild(null);
        DateTime t = new DateTime(2026, 1, 5, 6, 0, 0);
        void Add(double minutes, string code) { context.덷(code, t, t.AddMinutes(minutes), false); t = t.AddMinutes(minutes); }
        Add(240, d.hb.돫());
        Add(45, d.hb.돐());
        Add(240, d.hb.돫());
        Add(45, d.hb.돐());
        Add(360, d.hb.돗());
        Add(1440, d.hb.돐());
        context.덷(true);

        var finding = Assert.Single(context.돏().OfType<덳.돂>());
        Assert.Equal(840, finding.돢());
    }
}

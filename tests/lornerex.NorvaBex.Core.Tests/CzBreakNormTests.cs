using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class CzBreakNormTests
{
    [Fact]
    public void DrivingOverFourHalfHoursWithoutBreak_YieldsTheCzBreakFindingInsteadOfThe561One()
    {
        // The driver is assigned the CZ break norm (덳.덲, found by the registry); Monday from
        // 06:00: 5 h driving, then rest to 06:00 the next day.
        돎.뎅.덷();
        var context = new 돎.뎅();
        context.bzx.AddEntry(1, new DateTime(2000, 1, 1), d.hb.뎚뎱(), d.hb.돔돪(), TimeZoneInfo.Local.Id);
        context.bzx.Rebuild(null);
        DateTime t = new DateTime(2026, 1, 5, 6, 0, 0);
        context.덷(d.hb.돫(), t, t.AddHours(5), false);
        context.덷(d.hb.돐(), t.AddHours(5), t.AddDays(1), false);
        context.덷(true);

        var findings = context.돏().ToList();
        var finding = Assert.Single(findings.OfType<덳.뎁>());
        Assert.Equal(300, finding.돢());
        Assert.Empty(findings.OfType<Norm561Findings.BreakNotTaken>());
    }
}

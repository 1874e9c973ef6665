using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class CzWorkingTimeNormTests
{
    [Fact]
    public void DayShiftOverThirteenHoursOfWork_YieldsTheShiftLengthFinding()
    {
        // The driver is assigned EU 561 (it finds the shifts) and the CZ working-time norm section
        // (덳.NormCz13Pd over the NV 589 MHD PD rules 돖.Norm589MhdPd); Monday from 06:00: 4 h driving, 45 min break,
        // 4 h driving, 45 min break, 6 h other work (14 h of work, none at night), then rest.
        var findings = NormEvaluation.Findings(new[] { d.hb.뎚뎗(), d.hb.뎴뎽() },
            (240, d.hb.돫()), (45, d.hb.돐()), (240, d.hb.돫()), (45, d.hb.돐()), (360, d.hb.돗()), (1440, d.hb.돐()));

        var finding = Assert.Single(findings.OfType<덳.MhdPdShiftOver13Hours>());
        Assert.Equal(840, finding.돢());
    }
}

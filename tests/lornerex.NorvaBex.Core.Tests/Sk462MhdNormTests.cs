using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class Sk462MhdNormTests
{
    [Fact]
    public void EightHourDailyRest_YieldsTheReducedRestFinding()
    {
        // The driver is assigned the SK 462 MHD norm (돖.Norm462Mhd2021); Monday from 06:00: 4 h driving,
        // 45 min break, 4 h driving, 8 h rest (under 11 h within Monday's 24 hours), then the same
        // again from 22:45 with a long rest after it.
        var findings = NormEvaluation.Findings(new[] { d.hb.돒뎲() },
            (240, d.hb.돫()), (45, d.hb.돐()), (240, d.hb.돫()), (480, d.hb.돐()), (240, d.hb.돫()), (45, d.hb.돐()), (240, d.hb.돫()), (1440, d.hb.돐()));

        var finding = Assert.Single(findings.OfType<뎙.DailyRestUnder11Hours>());
        Assert.Equal(new DateTime(2026, 1, 5, 6, 0, 0), finding.뎳());
    }
}

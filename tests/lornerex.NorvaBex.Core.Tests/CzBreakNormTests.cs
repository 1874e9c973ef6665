using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class CzBreakNormTests
{
    [Fact]
    public void DrivingOverFourHalfHoursWithoutBreak_YieldsTheCzBreakFindingInsteadOfThe561One()
    {
        // The driver is assigned the CZ break norm (덳.NormCz13, found by the registry); Monday from
        // 06:00: 5 h driving, then rest to 06:00 the next day.
        var findings = NormEvaluation.Findings(new[] { d.hb.돔돪() }, (300, d.hb.돫()), (1140, d.hb.돐()));

        var finding = Assert.Single(findings.OfType<덳.DrivingBreakNotKept>());
        Assert.Equal(300, finding.돢());
        Assert.Empty(findings.OfType<Norm561Findings.BreakNotTaken>());
    }
}
